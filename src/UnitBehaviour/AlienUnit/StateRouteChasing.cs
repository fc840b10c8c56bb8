/*
 * Chases a target found while walking a route. Each update sends a live target within aim range to
 * StateRouteAttacking, and a gone target back to RoutePoint in StateRouteMoving. Being stuck also
 * returns to the route instead of idling. Follow, Move, aggro and Attack orders switch to the
 * non-route states.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateRouteChasing : State
    {
        private AlienUnitBehaviour AI;

        public StateRouteChasing(AlienUnitBehaviour ai)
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
        /// An explicit Attack switches to plain StateChasing, so once that target dies the unit
        /// goes idle instead of resuming the route.
        /// </summary>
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
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.Attacker.Target = AI.Target;
                AI.Mover.Stop();
                AI.Watcher.Watch(AI.Target);

                // The attack animation is chosen from the target's MovementArea before StartAttack
                // is called.
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();

                AI.Attacker.StartAttack();
                AI.Sound.StartAttack();

                AI.State = AI.StateRouteAttacking;
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
                AI.Mover.Move(AI.RoutePoint);
                AI.Watcher.Stop();
                AI.State = AI.StateRouteMoving;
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
        /// A stuck chase is dropped, and the unit heads back to the last RoutePoint.
        /// StateRouteMoving replaces Target with a fresh scan on its next update.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Move(AI.RoutePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateRouteMoving;
        }

        /// <summary>
        /// Replaces Route and RoutePoint only when the new route yields a point. Otherwise the
        /// chase continues.
        /// </summary>
        public override void MoveAggressive(IRoute route)
        {
            Vector3 routePoint;
            if (route.GetNextPoint(out routePoint))
            {
                AI.Route = route;
                AI.RoutePoint = routePoint;
                AI.Mover.Move(AI.RoutePoint);
                AI.Watcher.Stop();
                AI.State = AI.StateRouteMoving;
            }
        }
    }
}
