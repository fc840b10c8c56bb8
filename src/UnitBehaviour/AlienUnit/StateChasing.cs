/*
 * Runs the unit toward its target until it can fire. Each update checks the target: alive and in
 * aim range means stop, face it, pick the attack animation for its movement area, start weapon and
 * sound, and switch to StateAttacking. A gone target sends the unit to idle. Getting stuck, or a
 * movement order, abandons the chase.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateChasing : State
    {
        private AlienUnitBehaviour AI;

        public StateChasing(AlienUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Follow()
        {
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateFollowing;
        }

        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAggressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        /// <summary>
        /// A new target only retargets the weapon and the mover. The state stays chasing, and
        /// OnUpdate decides when to fire.
        /// </summary>
        public override void Attack()
        {
            if (AI.Target == AI.Attacker.Target)
            {
                return;
            }

            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
        }

        public override void OnUpdate()
        {
            // Aim range gates entry into attacking, while StateAttacking falls back here based on
            // attack range. Both checks go through Scanner.
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.Mover.Stop();
                AI.Watcher.Watch(AI.Target);

                // The attack animation variant is chosen from the target's MovementArea before
                // StartAttack is called.
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                AI.Sound.StartAttack();

                AI.State = AI.StateAttacking;
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
                AI.Animator.Idle();
                AI.Mover.Stop();
                AI.Watcher.Stop();
                AI.State = AI.StateIdle;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        /// <summary>
        /// A stuck chase is given up. The idle state rescans the aggro range on its next update.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateIdle;
        }

        public override void MoveAggressive(IRoute route)
        {
        }
    }
}
