/*
 * Moves to AggroPoint while scanning for enemies. Each frame it picks a random target in aggro
 * range and, if it finds one, chases it through StateAggroChasing. Once AggroPoint is within
 * MoveAccuracy, the unit stops and goes idle. Getting stuck also ends in idle.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using UnityEngine;

    public class StateAggroMoving : State
    {
        private HumanUnitBehaviour AI;

        public StateAggroMoving(HumanUnitBehaviour ai)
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
            // A repeated aggressive move only redirects the mover, and the state stays the same.
            AI.Sound.Run();
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.Sound.Run();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Target is replaced by each scan and is null when nothing is in aggro range.
            AI.Target = AI.Scanner.GetRandomTargetInAggroRange();
            if (AI.Target != null)
            {
                AI.Mover.Follow(AI.Target);
                AI.Watcher.Stop();
                AI.Sound.Run();
                AI.Attacker.Target = AI.Target;
                AI.State = AI.StateAggroChasing;
            }

            // This check runs even after a target was found above. If AggroPoint is already
            // reached in that frame, the mover is stopped and the state ends as StateIdle rather
            // than StateAggroChasing.
            if (AI.Scanner.IsReachable(AI.AggroPoint, HumanUnitBehaviour.MoveAccuracy))
            {
                AI.Mover.Stop();
                AI.Watcher.Stop();
                AI.Animator.Idle();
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
