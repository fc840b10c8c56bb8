/*
 * Attack state reached from an aggro chase. Each frame it checks the target: if the target leaves
 * attack range it goes back to chasing, and if the target is gone it moves to the aggro point.
 * Move, follow and route orders stop the attacker, sound, attack animation and watcher before
 * moving. An aggressive move without a route is ignored.
 */
namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateAggroAttacking : State
    {
        private AlienUnitBehaviour AI;

        public StateAggroAttacking(AlienUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Follow()
        {
            AI.Attacker.StopAttack();
            AI.Sound.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateFollowing;
        }

        public override void Move()
        {
            AI.Attacker.StopAttack();
            AI.Sound.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAggressive()
        {

        }

        /// <summary>
        /// If the ordered target is already the attacker's, only the state changes to
        /// StateAttacking and the attack keeps running. Otherwise the attack stops and the unit
        /// chases AI.Target in StateChasing.
        /// </summary>
        public override void Attack()
        {
            if (AI.Target == AI.Attacker.Target)
            {
                AI.State = AI.StateAttacking;
                return;
            }
            AI.Animator.StopAttack();
            AI.Attacker.StopAttack();
            AI.Sound.StopAttack();
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.Animator.Run();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Target still alive but out of attack range: follow it again in StateAggroChasing,
            // which restarts the attack once the target is in aim range.
            if (!AI.Target.IsNullOrNotAlive() && !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Attacker.StopAttack();
                AI.Sound.StopAttack();
                AI.Animator.StopAttack();
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.State = AI.StateAggroChasing;
                return;
            }
            // Target gone: walk back toward the aggro point, where StateAggroMoving searches for a
            // new target.
            if (AI.Target.IsNullOrNotAlive())
            {
                AI.Attacker.StopAttack();
                AI.Sound.StopAttack();
                AI.Animator.StopAttack();
                AI.Mover.Move(AI.AggroPoint);
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.State = AI.StateAggroMoving;
                return;
            }
        }

        /// <summary>
        /// Pushes change only the legs animation; the attack animation is left running.
        /// </summary>
        public override void OnPushStart(UnityEngine.Vector3 direction)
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
        /// The attack is stopped before the route is read. The state changes to StateRouteMoving
        /// only when GetNextPoint yields a point, which is stored in RoutePoint together with the
        /// route.
        /// </summary>
        public override void MoveAggressive(IRoute route)
        {
            AI.Attacker.StopAttack();
            AI.Sound.StopAttack();
            AI.Animator.StopAttack();
            AI.Watcher.Stop();
            UnityEngine.Vector3 point;
            if (route.GetNextPoint(out point))
            {
                AI.Route = route;
                AI.RoutePoint = point;
                AI.Mover.Move(point);
                AI.Animator.Run();
                AI.State = AI.StateRouteMoving;
            }
        }
    }
}
