/*
 * Chase state of an aggro move. The unit follows AI.Target until the scanner reports it in aim
 * range, then stops, faces it and starts attacking in StateAggroAttacking. When the target is gone
 * or the unit gets stuck, it heads back to AI.AggroPoint in StateAggroMoving. Route orders are
 * ignored here.
 */
namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateAggroChasing : State
    {
        private AlienUnitBehaviour AI;

        public StateAggroChasing(AlienUnitBehaviour ai)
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
        /// An explicit attack order keeps following the target but moves to the non-aggro
        /// StateChasing, with the attacker's target set ahead of time.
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
            // Aim range, not attack range, starts the attack. StateAggroAttacking only falls back
            // to chasing when the target leaves attack range.
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.Attacker.Target = AI.Target;
                AI.Mover.Stop();
                AI.Watcher.Watch(AI.Target);
                // The animator is told the target's movement area before the attack animation
                // starts.
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Attacker.StartAttack();
                AI.Sound.StartAttack();
                AI.State = AI.StateAggroAttacking;
                return;
            }
            if (AI.Target.IsNullOrNotAlive())
            {
                AI.Mover.Move(AI.AggroPoint);
                AI.Watcher.Stop();
                AI.State = AI.StateAggroMoving;
                return;
            }
        }

        /// <summary>
        /// While pushed, the watcher faces the push direction; OnPushStop releases it.
        /// </summary>
        public override void OnPushStart(UnityEngine.Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        public override void OnStuck()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        public override void MoveAggressive(IRoute route)
        {
            
        }
    }
}
