/*
 * Resting state of an alien unit. Each update looks for a random target in aggro range and starts
 * chasing it. Orders start the run animation and hand off to moving, following, aggro moving,
 * chasing or route moving. A push plays the run animation and turns the watcher while the state
 * stays idle.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateIdle : State
    {
        private AlienUnitBehaviour AI;
        
        public StateIdle(AlienUnitBehaviour ai)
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
            // aggro range
            AI.Target = AI.Scanner.GetRandomTargetInAggroRange();
            // Target is overwritten on every idle update either way. Null leaves the unit idle.
            if (AI.Target != null)
            {
                AI.Attacker.Target = AI.Target;
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();

                AI.Animator.Run();
                
                AI.State = AI.StateChasing;
            }
        }

        /// <summary>
        /// The run animation lasts only for the push, because OnPushStop returns to Idle.
        /// </summary>
        public override void OnPushStart(Vector3 direction)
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
        /// A route with no next point leaves the unit idle and leaves the previous Route and
        /// RoutePoint untouched.
        /// </summary>
        public override void MoveAggressive(IRoute route)
        {
            Vector3 routePoint;
            if (route.GetNextPoint(out routePoint))
            {
                AI.Route = route;
                AI.RoutePoint = routePoint;
                AI.Mover.Move(routePoint);
                
                AI.Animator.Run();
                
                AI.State = AI.StateRouteMoving;
            }
        }
    }
}
