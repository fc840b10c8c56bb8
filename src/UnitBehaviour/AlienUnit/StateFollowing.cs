/*
 * Keeps the mover following Target without arming the weapon. OnUpdate does nothing, so following
 * ends only on a new order or when the mover reports being stuck. Push events turn the watcher
 * toward the push direction and release it afterward.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateFollowing : State
    {
        private AlienUnitBehaviour AI;

        public StateFollowing(AlienUnitBehaviour ai)
        {
            AI = ai;
        }

        /// <summary>
        /// A repeated Follow only re-aims the mover at the current Target and stays in this state.
        /// </summary>
        public override void Follow()
        {
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
        }

        public override void Move()
        {
            AI.Mover.Move(AI.MovePoint);
            AI.Watcher.Stop();
            AI.State = AI.StateMoving;
        }

        public override void MoveAggressive()
        {
            AI.Mover.Move(AI.AggroPoint);
            AI.Watcher.Stop();
            AI.State = AI.StateAggroMoving;
        }

        /// <summary>
        /// Turns the followed unit into an attack target, and StateChasing then handles range.
        /// </summary>
        public override void Attack()
        {
            AI.Attacker.Target = AI.Target;
            AI.Mover.Follow(AI.Target);
            AI.Watcher.Stop();
            AI.State = AI.StateChasing;
        }

        public override void OnUpdate()
        {
        }

        public override void OnPushStart(Vector3 direction)
        {
            AI.Watcher.WatchInDirection(direction);
        }

        public override void OnPushStop()
        {
            AI.Watcher.Stop();
        }

        /// <summary>
        /// Getting stuck while following drops to idle.
        /// </summary>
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
