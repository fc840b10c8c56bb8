/*
 * Entered after an aggressive-mode attack loses its target. Each frame it scans for a random
 * target in attack range and goes back to StateAggroAttacking if it finds one. Otherwise it adds
 * up frame time, and after more than 0.7 seconds without a target it resumes the move to the aggro
 * point. Move, aggressive-move and attack orders stop the weapon and hand off to moving, aggro
 * moving or chasing.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using UnityEngine;
    using Mars.Weapons;

    public class StateAggroAttackWaiting : State
    {
        /// <summary>
        /// Seconds with no target before the aggressive move resumes. With 0.3 s frames the counter
        /// reads 0.3, 0.6, then 0.9, so the third empty frame ends the wait.
        /// </summary>
        private const float WaitingTime = 0.7f;
        private HumanUnitBehaviour AI;
        // data
        private float ElapsedTime;

        public StateAggroAttackWaiting(HumanUnitBehaviour ai)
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
            // ElapsedTime is cleared on every exit, so the next visit starts a full wait.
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
            // Target is overwritten by each scan, so it becomes null whenever nothing is in attack
            // range.
            AI.Target = AI.Scanner.GetRandomTargetInAttackRange();
            if (AI.Target != null)
            {
                AI.Watcher.Watch(AI.Target);
                // The attack animation is matched to the target's movement area before firing
                // starts.
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                AI.Sound.StartAttack();
                ElapsedTime = 0;
                AI.State = AI.StateAggroAttacking;
            }
            else
            {
                ElapsedTime += Time.deltaTime;
                if (ElapsedTime > WaitingTime)
                {
                    AI.Attacker.StopAttack();
                    AI.Animator.StopAttack();
                    // Timeout: the interrupted aggressive move toward the stored AggroPoint
                    // resumes.
                    AI.Mover.Move(AI.AggroPoint);
                    AI.Watcher.Stop();
                    AI.Animator.Run();
                    ElapsedTime = 0;
                    AI.State = AI.StateAggroMoving;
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
