/*
 * Chases an ordered target outside aggressive mode. Each frame, once a living target is within aim
 * range, the unit stops, faces it, starts the attack animation, sound and weapon, and enters
 * StateAttacking. If the target is null or dead, it stops and goes idle. Move and aggressive-move
 * orders leave the chase, and getting stuck ends in idle.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using UnityEngine;

    public class StateChasing : State
    {
        // data
        private HumanUnitBehaviour AI;

        public StateChasing(HumanUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.Sound.Run();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.Sound.Run();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            // The same target is ignored. A new one only retargets the weapon and the mover, and
            // the state stays the same.
            if (AI.Target == AI.Attacker.Target)
            {
                return;
            }
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
        }

        public override void OnUpdate()
        {
            // Aim range ends the chase. StateAttacking then drops to StateAttackWaiting if the
            // target is still outside attack range.
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.Mover.Stop();
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Sound.StartAttack();
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                AI.State = AI.StateAttacking;
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
                AI.Animator.Idle();
                AI.Mover.Stop();
                AI.Watcher.Stop();
                AI.Sound.Idle();
                AI.State = AI.StateIdle;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        public override void OnStuck()
        {
            AI.Mover.Stop();
            AI.Watcher.Stop();
            AI.Animator.Idle();
            AI.Sound.Idle();
            AI.State = AI.StateIdle;
        }
    }
}
