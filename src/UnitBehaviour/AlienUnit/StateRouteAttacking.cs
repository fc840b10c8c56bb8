/*
 * Firing state for a unit that found its target while walking a route. It mirrors StateAttacking
 * but falls back to the route. A live target out of attack range goes to StateRouteChasing, and a
 * gone target resumes the walk toward RoutePoint in StateRouteMoving. Orders tear down weapon,
 * sound and attack animation before switching.
 */
using Mars.GameProperties;
using Mars.Weapons;
using Mars.UnitBehaviour;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateRouteAttacking : State
    {
        private AlienUnitBehaviour AI;

        public StateRouteAttacking(AlienUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Follow()
        {
            Stop();
            AI.Animator.Run();
            
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateFollowing;
        }

        public override void Move()
        {
            Stop();
            AI.Animator.Run();
            
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAggressive()
        {
            Stop();
            AI.Animator.Run();
            
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            // Re-attacking the current target moves to StateAttacking with the weapon still
            // running. That state goes idle when the target dies instead of returning to the
            // route.
            if (AI.Target == AI.Attacker.Target)
            {
                AI.State = AI.StateAttacking;
            }
            else
            {
                // A different target is chased in plain StateChasing, so this path also leaves the
                // route behind.
                AI.Animator.StopAttack();
                AI.Attacker.StopAttack();
                AI.Sound.StopAttack();
                
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.State = AI.StateChasing;
            }
        }

        public override void OnUpdate()
        {
            // The return stops the second check from running after the state has already changed.
            if (!AI.Target.IsNullOrNotAlive() && !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                Stop();
                
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.State = AI.StateRouteChasing;
                return;
            }

            if (AI.Target.IsNullOrNotAlive())
            {
                Stop();
                // RoutePoint still holds the last point taken from the route, so the walk resumes
                // toward it without fetching a new one.
                AI.Mover.Move(AI.RoutePoint);
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.State = AI.StateRouteMoving;
            }
        }

        private void Stop()
        {
            AI.Attacker.StopAttack();
            AI.Sound.StopAttack();
            AI.Animator.StopAttack();
        }

        /// <summary>
        /// Only the legs animate during a push, so the attack animation keeps playing.
        /// </summary>
        public override void OnPushStart(Vector3 direction)
        {
            AI.Animator.LegsRun();
        }

        public override void OnPushStop()
        {
            AI.Animator.LegsIdle();
        }

        public override void OnStuck()
        {
        }

        /// <summary>
        /// Stop and the watcher release run before the route is checked. If the route yields no
        /// point, the unit stays in this state with its weapon stopped.
        /// </summary>
        public override void MoveAggressive(IRoute route)
        {
            Stop();
            AI.Watcher.Stop();
            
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
