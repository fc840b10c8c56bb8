/*
 * Pause after getting stuck during an aggro move: the unit idles, then retries the move to
 * AI.AggroPoint. ElapsedTime grows only while this state receives OnUpdate. Every way out of the
 * state resets it to zero, so the next stuck pause waits the full delay again.
 */
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateAggroStuckWaiting : State
    {
        private AlienUnitBehaviour AI;

        public StateAggroStuckWaiting(AlienUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Follow()
        {
            AI.Animator.Run();
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            ElapsedTime = 0;
            AI.State = AI.StateFollowing;
        }

        public override void Move()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            ElapsedTime = 0;
            AI.State = AI.StateMoving;
        }

        public override void MoveAggressive()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            ElapsedTime = 0;
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.Animator.Run();
            ElapsedTime = 0;
            AI.State = AI.StateChasing;
        }

        /// <summary>
        /// Wait in seconds. The retry happens on the first frame where the summed deltaTime is
        /// greater than 3, not when it equals 3.
        /// </summary>
        private const float Delay = 3;

        private float ElapsedTime;

        public override void OnUpdate()
        {
            // Time.deltaTime is the last frame's duration in seconds, so ElapsedTime is the game
            // time spent waiting.
            ElapsedTime += Time.deltaTime;
            if (ElapsedTime > Delay)
            {
                AI.Animator.Run();
                AI.Mover.Move(AI.AggroPoint);
                AI.Watcher.Stop();
                ElapsedTime = 0;
                AI.State = AI.StateAggroMoving;
            }
        }

        /// <summary>
        /// Pushes play the run animation and turn the watcher toward the push direction, and
        /// OnPushStop returns to idle. The wait timer keeps running during a push.
        /// </summary>
        public override void OnPushStart(UnityEngine.Vector3 direction)
        {
            AI.Animator.Run();
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Animator.Idle();
            AI.Watcher.Stop();
        }

        public override void OnStuck()
        {
            
        }

        /// <summary>
        /// Unlike the other orders, the state changes only when the route yields a next point;
        /// otherwise the unit keeps waiting and ElapsedTime is kept.
        /// </summary>
        public override void MoveAggressive(IRoute route)
        {
            UnityEngine.Vector3 point;
            if (route.GetNextPoint(out point))
            {
                AI.Route = route;
                AI.RoutePoint = point;
                AI.Mover.Move(point);
                AI.Animator.Run();
                AI.Watcher.Stop();
                ElapsedTime = 0;
                AI.State = AI.StateRouteMoving;
            }
        }
    }
}
