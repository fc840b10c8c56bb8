/*
 * Moves the unit to MovePoint while ignoring enemies, because no scan happens here. Each update
 * checks arrival with Scanner.IsReachable and AlienUnitBehaviour.MoveAccuracy (0.1), then stops
 * and goes idle. Being stuck also ends in idle. Other orders redirect the mover and switch state.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateMoving : State
    {
        private AlienUnitBehaviour AI;

        public StateMoving(AlienUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Follow()
        {
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateFollowing;
        }

        /// <summary>
        /// AlienUnitBehaviour.Move stores the new MovePoint before calling this, so the mover is
        /// simply re-aimed without a state change.
        /// </summary>
        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
        }

        public override void MoveAggressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
            // Arrival uses the tight 0.1 tolerance, while StateRouteMoving uses 2 between route
            // points.
            if (AI.Scanner.IsReachable(AI.MovePoint, AlienUnitBehaviour.MoveAccuracy))
            {
                AI.Mover.Stop();
                AI.Watcher.Stop();
                AI.Animator.Idle();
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
            AI.State = AI.StateIdle;
        }

        public override void MoveAggressive(IRoute route)
        {
        }
    }
}
