/*
 * Tank state for moving to AggroPoint while looking for enemies. Every frame the aggro range is
 * scanned, and a target found there starts StateAggroChasing. Arriving at AggroPoint ends the move
 * in StateIdle, as does getting stuck.
 */
using UnityEngine;
using Mars;

namespace Mars.UnitBehaviour.Tank
{
    public class StateAggroMoving : State
    {
        private TankBehaviour AI;

        public StateAggroMoving(TankBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        /// <summary>
        /// A new aggro point while already moving: the mover is redirected and the state is kept.
        /// </summary>
        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // The scan overwrites AI.Target every frame, with null when nothing is in range.
            AI.Target = AI.Scanner.GetRandomTargetInAggroRange();
            if (AI.Target != null)
            {
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Attacker.Target = AI.Target;
                AI.State = AI.StateAggroChasing;
            }
            // Counts as arrival when AggroPoint is reachable within MoveAccuracy (0.1).
            if (AI.Scanner.IsReachable(AI.AggroPoint, TankBehaviour.MoveAccuracy))
            {
                AI.Mover.Stop();
                AI.Sound.Idle();
                AI.Watcher.Stop();
                AI.Animator.Idle();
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
        /// The tank stops where it is rather than retrying the route.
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
