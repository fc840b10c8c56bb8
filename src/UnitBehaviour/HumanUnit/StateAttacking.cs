/*
 * Normal attack state, in which the weapon fires at Target. Each frame it falls back to
 * StateAttackWaiting when the target is null, dead or out of attack range. Move cancels the attack
 * and an order on a new target starts a chase. An aggressive move keeps firing but switches to
 * StateAggroAttacking.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using Mars.Weapons;
    using UnityEngine;

    public class StateAttacking : State
    {
        private HumanUnitBehaviour AI;

        public StateAttacking(HumanUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Attacker.StopAttack();
            AI.Animator.StopAttack();
            AI.Animator.Run();
            AI.Sound.StopAttack();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            // Only the state changes. AggroPoint has already been stored by the caller, but the
            // unit keeps attacking instead of moving to it.
            AI.State = AI.StateAggroAttacking;
        }

        public override void Attack()
        {
            // Re-ordering the target the weapon already has changes nothing.
            if (AI.Target == AI.Attacker.Target)
            {
                return;
            }
            AI.Attacker.StopAttack();
            AI.Animator.Run();
            AI.Sound.StopAttack();
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            if (AI.Target.IsNullOrNotAlive() || !AI.Scanner.IsTargetInAttackRange(AI.Target))
            {
                AI.Attacker.StopAttack();
                AI.Sound.StopAttack();
                AI.Watcher.Stop();
                AI.State = AI.StateAttackWaiting;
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
