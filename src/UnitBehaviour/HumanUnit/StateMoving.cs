/*
 * A plain move to MovePoint that ignores enemies. Each frame it stops and goes idle once MovePoint
 * is within MoveAccuracy, and getting stuck also ends in idle. A new move order only redirects the
 * mover, an aggressive move switches to StateAggroMoving, and an attack order starts a chase.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using UnityEngine;

    public class StateMoving : State
    {
        private HumanUnitBehaviour AI;

        public StateMoving(HumanUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.Sound.Run();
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
            // The weapon target is set now, but firing starts only when StateChasing finds the
            // target within aim range.
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Arrival test: the scanner checks MovePoint against the 0.1 MoveAccuracy tolerance.
            if (AI.Scanner.IsReachable(AI.MovePoint, HumanUnitBehaviour.MoveAccuracy))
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
