/*
 * Walks the unit along an IRoute point by point while watching for enemies. Each update scans the
 * aggro range first. A found target is followed, given to the weapon, and handled by
 * StateRouteChasing. With no target, reaching RoutePoint within MoveAccuracy fetches the next
 * point, and an exhausted route ends in idle. Being stuck pauses in StateRouteWaiting.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateRouteMoving : State
    {
        /// <summary>
        /// Arrival tolerance between route points, looser than the 0.1
        /// AlienUnitBehaviour.MoveAccuracy used for plain moves.
        /// </summary>
        private const float MoveAccuracy = 2f;
        
        private AlienUnitBehaviour AI;

        public StateRouteMoving(AlienUnitBehaviour ai)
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

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Route progress below is checked in the same call only when no target was found
            // here.
            AI.Target = AI.Scanner.GetRandomTargetInAggroRange();
            if (AI.Target != null)
            {
                // The run animation is not restarted, because the unit is already walking.
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Attacker.Target = AI.Target;
                AI.State = AI.StateRouteChasing;
                return;
            }

            // Each arrival asks the route for another point. The first GetNextPoint that returns
            // false stops the mover and idles the unit.
            if (AI.Scanner.IsReachable(AI.RoutePoint, MoveAccuracy))
            {
                Vector3 routePoint;
                if (AI.Route.GetNextPoint(out routePoint))
                {
                    AI.RoutePoint = routePoint;
                    AI.Mover.Move(routePoint);
                }
                else
                {
                    AI.Mover.Stop();
                    AI.Watcher.Stop();
                    AI.Animator.Idle();
                    AI.State = AI.StateIdle;
                }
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
        /// Being stuck pauses in StateRouteWaiting, which retries the same RoutePoint after a delay
        /// instead of dropping to idle.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateRouteWaiting;
        }

        /// <summary>
        /// Swaps in a new route mid-walk. The assigned state is this same one.
        /// </summary>
        public override void MoveAggressive(IRoute route)
        {
            Vector3 routePoint;
            if (route.GetNextPoint(out routePoint))
            {
                AI.Route = route;
                AI.RoutePoint = routePoint;
                AI.Mover.Move(routePoint);
                AI.State = AI.StateRouteMoving;
            }
        }
    }
}
