/*
 * Entered after a normal attack loses its target. Each frame it scans for a random target in
 * attack range and resumes firing in StateAttacking if it finds one. After more than 0.7 seconds
 * with none, it plays idle and goes to StateIdle. Move, aggressive-move and attack orders stop the
 * weapon and switch to moving, aggro moving or chasing.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using UnityEngine;
    using Mars.Weapons;

    public class StateAttackWaiting : State
    {
        /// <summary>
        /// The wait adds up frame times. With 0.3 s frames the counter reads 0.3, 0.6, then 0.9,
        /// and the third empty frame returns to idle.
        /// </summary>
        private const float WaitingTime = 0.7f;
        private HumanUnitBehaviour AI;

        // data
        private float ElapsedTime;

        public StateAttackWaiting(HumanUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            // Every exit resets ElapsedTime, so a later entry waits the full time again.
            ElapsedTime = 0;
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Watcher.Stop();
            AI.Mover.Move(AI.AggroPoint);
            AI.Sound.Run();
            ElapsedTime = 0;
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            AI.Attacker.StopAttack();
            AI.Animator.Run();
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            ElapsedTime = 0;
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Target is replaced each frame by the scan result and becomes null when nothing is in
            // range.
            AI.Target = AI.Scanner.GetRandomTargetInAttackRange();
            if (AI.Target != null)
            {
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                AI.Sound.StartAttack();
                ElapsedTime = 0;
                AI.State = AI.StateAttacking;
            }
            else
            {
                ElapsedTime += Time.deltaTime;
                if (ElapsedTime > WaitingTime)
                {
                    AI.Animator.Idle();
                    ElapsedTime = 0;
                    AI.State = AI.StateIdle;
                }
            }
        }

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
    }
}
