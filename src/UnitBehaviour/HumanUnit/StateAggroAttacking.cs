/*
 * Attack state used during an aggressive move. Each frame, if a living target leaves attack range
 * the unit chases it in StateAggroChasing. If the target is null or dead, it stops firing and
 * waits in StateAggroAttackWaiting. A plain Move cancels the attack, and an attack order on the
 * weapon's current target keeps firing but switches to StateAttacking.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using Mars.Weapons;
    using UnityEngine;

    public class StateAggroAttacking : State
    {
        private HumanUnitBehaviour AI;

        public StateAggroAttacking(HumanUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Sound.StopAttack();
            AI.Sound.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        /// <summary>
        /// Already in aggressive mode, so a repeated aggressive-move order is ignored and firing
        /// continues.
        /// </summary>
        public override void MoveAgressive()
        {
        }

        public override void Attack()
        {
            // Same target as the weapon's: only the state changes, and the weapon keeps firing.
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
            // When the target is alive and within attack range, neither branch runs and the attack
            // goes on.
            if (!AI.Target.IsNullOrNotAlive() && !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Attacker.StopAttack();
                AI.Animator.StopAttack();
                AI.Sound.StopAttack();
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Animator.Run();
                AI.Sound.Run();
                AI.State = AI.StateAggroChasing;
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
                AI.Attacker.StopAttack();
                AI.Sound.StopAttack();
                AI.Watcher.Stop();
                AI.State = AI.StateAggroAttackWaiting;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            AI.Animator.LegsRun();
            AI.Sound.Run();
        }

        public override void OnPushStop()
        {
            AI.Animator.LegsIdle();
            AI.Sound.Idle();
        }

        public override void OnStuck()
        {
        }
    }
}
