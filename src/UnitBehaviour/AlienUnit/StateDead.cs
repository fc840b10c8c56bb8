/*
 * Terminal state installed by AlienUnitBehaviour.PrepareForDeath. Every order, update, push and
 * stuck event is ignored here, so nothing restarts movement or attack while the death animation
 * from Animator.Die plays.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Mars.Weapons;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public class StateDead : State
    {
        /// <summary>
        /// Stored, but no member of this state reads it.
        /// </summary>
        private AlienUnitBehaviour AI;

        public StateDead(AlienUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Follow()
        {
        }

        public override void Move()
        {
        }

        public override void MoveAggressive()
        {
        }

        public override void Attack()
        {
        }

        public override void OnUpdate()
        {
        }

        public override void OnPushStart(Vector3 direction)
        {
        }

        public override void OnPushStop()
        {
        }

        public override void OnStuck()
        {
        }

        public override void MoveAggressive(IRoute route)
        {
        }
    }
}
