/*
 * Aggro move state. The unit walks to AI.AggroPoint and every frame asks the scanner for a random
 * target in aggro range, switching to StateAggroChasing when one is found. Coming within 0.1 of
 * the aggro point makes it stop and idle in StateIdle. Getting stuck makes it idle in
 * StateAggroStuckWaiting.
 */
namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateAggroMoving : State
    {
        private AlienUnitBehaviour AI;

        public StateAggroMoving(AlienUnitBehaviour ai)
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

        /// <summary>
        /// Re-issues the move to the current AggroPoint without changing state, so a changed
        /// AggroPoint takes effect.
        /// </summary>
        public override void MoveAggressive()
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
            // AI.Target is overwritten on every call, with null when nothing is in aggro range.
            AI.Target = AI.Scanner.GetRandomTargetInAggroRange();
            if (AI.Target != null)
            {
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Attacker.Target = AI.Target;
                AI.State = AI.StateAggroChasing;
            }
            // The arrival check runs on every call after the target search; 0.1 is the reach
            // distance given to the scanner.
            if (AI.Scanner.IsReachable(AI.AggroPoint, 0.1f))
            {
                AI.Mover.Stop();
                AI.Watcher.Stop();
                AI.Animator.Idle();
                AI.State = AI.StateIdle;
            }
        }

        public override void OnPushStart(UnityEngine.Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        /// <summary>
        /// Stuck: the unit stops and idles; StateAggroStuckWaiting retries the move after its
        /// delay.
        /// </summary>
        public override void OnStuck()
        {
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.State = AI.StateAggroStuckWaiting;
        }

        public override void MoveAggressive(IRoute route)
        {
            
        }
    }
}
