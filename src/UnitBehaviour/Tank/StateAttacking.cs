/*
 * Tank state for firing at a target after a player order or an idle scan. It stays only while the
 * target is alive and within attack range. If the target leaves that range, or dies, or is gone,
 * the tank stops and goes idle, and StateIdle then rescans the attack range on the following
 * frame.
 */
using UnityEngine;

namespace Mars.UnitBehaviour.Tank
{
    public class StateAttacking : State
    {
        private TankBehaviour AI;

        public StateAttacking(TankBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Sound.Run();
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        /// <summary>
        /// Firing continues, but the state becomes StateAggroAttacking, so losing this target later
        /// leads back to the AggroPoint that TankBehaviour has just stored.
        /// </summary>
        public override void MoveAgressive()
        {
            AI.State = AI.StateAggroAttacking;
        }

        public override void Attack()
        {
            // Repeating the order for the current weapon target does nothing.
            if (AI.Target == AI.Attacker.Target)
            {
                return;
            }
            // The weapon stops, but Attacker.Target keeps the old target until StateChasing
            // reaches aim range.
            AI.Attacker.StopAttack();
            AI.Animator.Run();
            AI.Mover.Follow(AI.Target);
            AI.Sound.Run();
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Both checks end in the same idle reset; they differ only in why the target is no
            // longer attackable.
            if (AI.Target != null && !AI.Target.IsDead() && !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Attacker.StopAttack();
                AI.Animator.StopAttack();
                AI.Animator.Idle();
                AI.Mover.Stop();
                AI.Sound.Idle();
                AI.State = AI.StateIdle;
            }
            if (AI.Target == null || AI.Target.IsDead())
            {
                AI.Attacker.StopAttack();
                AI.Animator.StopAttack();
                AI.Animator.Idle();
                AI.Mover.Stop();
                AI.Sound.Idle();
                AI.State = AI.StateIdle;
            }
        }

        /// <summary>
        /// Push only animates the legs, so the watcher stays on the target.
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
    }
}
