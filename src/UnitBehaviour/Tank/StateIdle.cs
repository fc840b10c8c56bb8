/*
 * Default tank state and the place where other states settle. Each frame it picks a random target
 * in attack range and starts firing from where it stands. Move, aggressive move and attack orders
 * start the run animation and sound and hand off to the matching state.
 */
namespace Mars.UnitBehaviour.Tank
{
    using UnityEngine;
    using Mars;

    public class StateIdle : State
    {
        private TankBehaviour AI;

        public StateIdle(TankBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Sound.Run();
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.AggroPoint);
            AI.Sound.Run();
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        /// <summary>
        /// The weapon is assigned the target now, but firing waits until StateChasing reaches aim
        /// range.
        /// </summary>
        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Sound.Run();
            AI.Watcher.Stop();
            AI.Animator.Run();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Overwrites AI.Target every frame, with null when nothing is in range.
            AI.Target = AI.Scanner.GetRandomTargetInAttackRange();
            if (AI.Target != null)
            {
                // The tank fires without moving, because the mover is not touched.
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                AI.State = AI.StateAttacking;
            }
        }

        /// <summary>
        /// A push plays the run animation and faces the push direction; push stop restores the idle
        /// animation and clears the watcher.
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
    }
}
