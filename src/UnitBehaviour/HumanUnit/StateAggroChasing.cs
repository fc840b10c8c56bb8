/*
 * Chases a target picked up during an aggressive move. Each frame, once a living target is within
 * aim range, the unit stops, faces it and starts attacking in StateAggroAttacking. If the target
 * is null or dead, it resumes moving to AggroPoint. Getting stuck also returns to the aggro move,
 * and push events only turn the watcher.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using UnityEngine;

    public class StateAggroChasing : State
    {
        private HumanUnitBehaviour AI;

        public StateAggroChasing(HumanUnitBehaviour ai)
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
            // An explicit attack order drops aggressive mode: the weapon target is set and the
            // chase goes on in StateChasing.
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.Animator.Run();
            AI.Sound.Run();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Aim range ends the chase. StateAggroAttacking then checks attack range and sends the
            // unit back here if the target is outside it.
            if (!AI.Target.IsNullOrNotAlive() && AI.Scanner.IsTargetInAimRange(AI.Target))
            {
                AI.Attacker.Target = AI.Target;
                AI.Mover.Stop();
                AI.Sound.Idle();
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Attacker.StartAttack();
                AI.Sound.StartAttack();
                AI.State = AI.StateAggroAttacking;
            }
            else if (AI.Target.IsNullOrNotAlive())
            {
                AI.Mover.Move(AI.AggroPoint);
                AI.Watcher.Stop();
                AI.Sound.StopAttack();
                AI.Sound.Run();
                AI.State = AI.StateAggroMoving;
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
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }
    }
}
