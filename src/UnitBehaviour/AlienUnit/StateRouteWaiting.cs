/*
 * Pause entered when the unit got stuck on a route. Each update adds the frame time, and once the
 * total passes 3 seconds the mover is sent back toward RoutePoint in StateRouteMoving. The same
 * update also scans for targets, and a find switches to StateRouteChasing. Orders start the run
 * animation because the unit is standing.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateRouteWaiting : State
    {
        private AlienUnitBehaviour AI;

        /// <summary>
        /// Seconds waited so far, summed from Time.deltaTime. It is reset to 0 only when the delay
        /// elapses.
        /// </summary>
        private float ElapsedTime;
        /// <summary>
        /// Compared with &gt;, so the retry happens on the first frame whose running total exceeds
        /// 3 seconds. At a 0.02 s delta that is about the 151st frame.
        /// </summary>
        private const float Delay = 3f;
        
        public StateRouteWaiting(AlienUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Follow()
        {
            AI.Animator.Run();
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateFollowing;
        }

        public override void Move()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAggressive()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            
            AI.Animator.Run();
            
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            ElapsedTime += Time.deltaTime;

            if (ElapsedTime > Delay)
            {
                ElapsedTime = 0;
                AI.Mover.Move(AI.RoutePoint);
                AI.Watcher.Stop();
                
                AI.Animator.Run();
                
                AI.State = AI.StateRouteMoving;
            }

            // The scan also runs in the call where the delay just elapsed. A target found then
            // overrides StateRouteMoving with StateRouteChasing and re-aims the mover at the
            // target.
            AI.Target = AI.Scanner.GetRandomTargetInAggroRange();
            if (AI.Target != null)
            {
                AI.Attacker.Target = AI.Target;
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                
                AI.Animator.Run();
                
                AI.State = AI.StateRouteChasing;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            // The run animation lasts only for the push, because OnPushStop returns to Idle.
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

        public override void MoveAggressive(IRoute route)
        {
            Vector3 routePoint;
            if (route.GetNextPoint(out routePoint))
            {
                AI.Route = route;
                AI.RoutePoint = routePoint;
                AI.Mover.Move(routePoint);
                
                AI.Animator.Run();
                AI.Watcher.Stop();
                
                AI.State = AI.StateRouteMoving;
            }
        }
    }
}
