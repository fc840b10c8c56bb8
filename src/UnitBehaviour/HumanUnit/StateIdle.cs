/*
 * Resting state, and the state a unit starts in. Each frame it picks a random target in attack
 * range and, if it finds one, faces it and starts the attack animation, sound and weapon in
 * StateAttacking. Move and aggressive-move orders start a run to MovePoint or AggroPoint, and an
 * attack order starts a chase. While pushed, the unit plays the run animation and sound and faces
 * the push direction.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using UnityEngine;

    public class StateIdle : State
    {
        private HumanUnitBehaviour AI;

        public StateIdle(HumanUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.Sound.Run();
            AI.State = AI.StateMoving;
        }

        public override void MoveAgressive()
        {
            AI.Animator.Run();
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.Sound.Run();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.Animator.Run();
            AI.Sound.Run();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Target is reassigned on every idle frame and is null when nothing is in attack
            // range.
            AI.Target = AI.Scanner.GetRandomTargetInAttackRange();
            if (AI.Target != null)
            {
                AI.Watcher.Watch(AI.Target);
                AI.Animator.SwitchTargetType(AI.Target.MovementArea);
                AI.Animator.StartAttack();
                AI.Sound.StartAttack();
                AI.Attacker.Target = AI.Target;
                AI.Attacker.StartAttack();
                AI.State = AI.StateAttacking;
            }
        }

        public override void OnPushStart(Vector3 direction)
        {
            AI.Animator.Run();
            AI.Sound.Run();
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Animator.Idle();
            AI.Sound.Idle();
            AI.Watcher.Stop();
        }

        public override void OnStuck()
        {
        }
    }
}
