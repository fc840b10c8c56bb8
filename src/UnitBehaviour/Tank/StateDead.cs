/*
 * Terminal tank state set by PrepareForDeath. Every handler is empty, so orders, push and stuck
 * events, and per-frame updates are all ignored.
 */
using UnityEngine;

namespace Mars.UnitBehaviour.Tank
{
    public class StateDead : State
    {
        private TankBehaviour AI;

        public StateDead(TankBehaviour ai)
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
