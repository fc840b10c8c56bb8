/*
 * Tank state for following a target on a player's order. When the target comes into aim range, the
 * tank stops, aims and starts firing in StateAttacking. Losing the target or getting stuck leaves
 * the tank idle. New move orders redirect the mover, and a different Attack order retargets the
 * chase without changing state.
 */
using UnityEngine;
using Mars;

namespace Mars.UnitBehaviour.Tank
{
    public class StateChasing : State
    {
        private TankBehaviour AI;

        public StateChasing(TankBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            // Comparing with the weapon's target ignores repeated orders for the same unit.
            if (AI.Target == AI.Attacker.Target)
            {
                return;
            }
            // The weapon target is updated here, and again when firing starts.
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
        }

        public override void OnUpdate()
        {
            // Firing begins at aim range. StateAttacking then keeps firing only while the target
            // stays within attack range.
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.Mover.Stop();
                AI.Sound.Idle();
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                AI.State = AI.StateAttacking;
                return;
            }
            // There is no aggressive fallback here, so a lost target leaves the tank idle at its
            // current position.
            if (AI.Target.IsNullOrNotAlive())
            {
                AI.Animator.Idle();
                AI.Mover.Stop();
                AI.Sound.Idle();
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
        /// Gives up the chase and stops in place.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Stop();
            AI.Sound.Idle();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateIdle;
        }
    }
}
