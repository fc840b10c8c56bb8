/*
 * First state of a unit taken from the pool, since AlienUnitBehaviour.OnEnable installs it. Orders
 * start the run animation and hand off to following, moving, aggro moving, chasing or route
 * moving. Each update scans the aggro range for a random target and chases it. With no target,
 * FrameCount lets one empty update pass before the unit settles into StateIdle.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateBorning : State
    {
        private AlienUnitBehaviour AI;
        /// <summary>
        /// Counts targetless updates. The first one raises it from 0 to 1, and the second sees 1
        /// and switches to StateIdle.
        /// </summary>
        private int FrameCount;

        public StateBorning(AlienUnitBehaviour ai)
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
            // The weapon receives the target now, but StateChasing only starts firing once the
            // target is in aim range.
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            
            AI.Animator.Run();
            
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Target is overwritten with the scan result on every call and is null when nothing is
            // in aggro range.
            AI.Target = AI.Scanner.GetRandomTargetInAggroRange();

            if (AI.Target != null)
            {
                AI.Attacker.Target = AI.Target;
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                
                AI.Animator.Run();
                
                AI.State = AI.StateChasing;
            }
            else
            {
                if (FrameCount == 1)
                {
                    AI.State = AI.StateIdle;
                }
                else
                {
                    FrameCount++;
                }
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
        }

        public override void OnPushStop()
        {
        }

        public override void OnStuck()
        {
        }

        /// <summary>
        /// If the route yields no first point, nothing is assigned and the unit stays in this
        /// state.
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
