/*
 * Tank state for a plain move to MovePoint. It does not scan for targets, so enemies are ignored
 * until the tank arrives. Arriving within MoveAccuracy, or getting stuck, leaves the tank idle.
 * Orders redirect the mover or hand off to the aggressive-move or chase states.
 */
using UnityEngine;
using Mars;

namespace Mars.UnitBehaviour.Tank
{
    public class StateMoving : State
    {
        private TankBehaviour AI;

        public StateMoving(TankBehaviour ai)
        {
            AI = ai;
        }

        /// <summary>
        /// A new move while already moving redirects to the freshly stored MovePoint and keeps the
        /// state.
        /// </summary>
        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
        }

        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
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
            // Counts as arrival when MovePoint is reachable within MoveAccuracy (0.1).
            if (AI.Scanner.IsReachable(AI.MovePoint, TankBehaviour.MoveAccuracy))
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
        /// The tank stops where it is and does not retry the route.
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
