/*
 * Tank state for firing at a target found during an aggressive move. Each frame it checks the
 * target. A target that is alive but out of attack range is chased with StateAggroChasing. A
 * missing or dead target sends the tank back toward AggroPoint. Orders either keep firing under
 * plain StateAttacking or break off into a plain chase or move.
 */
using UnityEngine;

namespace Mars.UnitBehaviour.Tank
{
    public class StateAggroAttacking : State
    {
        private TankBehaviour AI;

        public StateAggroAttacking(TankBehaviour ai)
        {
            AI = ai;
        }

        /// <summary>
        /// Stops firing and runs to MovePoint, which TankBehaviour has already stored.
        /// </summary>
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
        /// Left empty. The new AggroPoint stored by TankBehaviour is used once this target is gone.
        /// </summary>
        public override void MoveAgressive()
        {
        }

        public override void Attack()
        {
            // Same target as the weapon already has: the state is relabelled to StateAttacking and
            // firing continues. When that target is lost, the tank goes idle instead of resuming
            // the aggressive move.
            if (AI.Target == AI.Attacker.Target)
            {
                AI.State = AI.StateAttacking;
                return;
            }
            // A different target: the weapon is stopped and the tank chases. Attacker.Target is
            // not set here; StateChasing assigns it once the target is in aim range.
            AI.Animator.StopAttack();
            AI.Attacker.StopAttack();
            AI.Mover.Follow(AI.Target);
            AI.Sound.Run();
            AI.Watcher.Stop();
            AI.Animator.Run();
            AI.State = AI.StateChasing;
        }


        public override void OnUpdate()
        {
            // Null or dead targets skip this branch and are handled by the next check.
            if (!AI.Target.IsNullOrNotAlive() && !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Attacker.StopAttack();
                AI.Animator.StopAttack();
                AI.Mover.Follow(AI.Target);
                AI.Sound.Run();
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.State = AI.StateAggroChasing;
                return;
            }
            if (AI.Target.IsNullOrNotAlive())
            {
                AI.Attacker.StopAttack();
                AI.Animator.StopAttack();
                AI.Mover.Move(AI.AggroPoint);
                AI.Sound.Run();
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.State = AI.StateAggroMoving;
            }
        }

        /// <summary>
        /// Push only animates the legs, so the watcher keeps facing the target.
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
