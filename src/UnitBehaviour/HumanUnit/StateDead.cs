/*
 * Set by PrepareForDeath. Every order and event is ignored, so commands and mover callbacks cannot
 * restart movement or firing. HumanUnitBehaviour.OnEnable sets the state back to StateIdle.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using UnityEngine;

    public class StateDead : State
    {
        private HumanUnitBehaviour AI;

        public StateDead(HumanUnitBehaviour ai)
        {
            AI = ai;
        }

        public override void Move()
        {
        }

        public override void MoveAgressive()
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
    }
}
