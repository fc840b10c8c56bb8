/*
 * Tank state for following a target picked up during an aggressive move. Once the target is in aim
 * range, the tank stops and starts firing in StateAggroAttacking. If the target is lost, or the
 * mover gets stuck, the tank resumes moving to AggroPoint. A player Attack order turns this into a
 * plain chase.
 */
using UnityEngine;

namespace Mars.UnitBehaviour.Tank
{
    public class StateAggroChasing : State
    {
        private TankBehaviour AI;

        public StateAggroChasing(TankBehaviour ai)
        {
            AI = ai;
        }

        /// <summary>
        /// The run animation and sound are not restarted here.
        /// </summary>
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
            // The weapon is retargeted immediately, unlike StateAggroAttacking.Attack.
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.Animator.Run();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // The tank stops at aim range and does not have to reach attack range. The target's
            // movement area selects the attack animation.
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.Attacker.Target = AI.Target;
                AI.Mover.Stop();
                AI.Sound.Idle();
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Attacker.StartAttack();
                AI.State = AI.StateAggroAttacking;
                return;
            }
            if (AI.Target.IsNullOrNotAlive())
            {
                AI.Mover.Move(AI.AggroPoint);
                AI.Watcher.Stop();
                AI.State = AI.StateAggroMoving;
            }
        }

        /// <summary>
        /// While pushed, the watcher turns toward the push direction; when the push stops, the
        /// watcher is cleared.
        /// </summary>
        public override void OnPushStart(Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        /// <summary>
        /// Gives up on the target and resumes the aggressive move.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Sound.Run();
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }
    }
}
