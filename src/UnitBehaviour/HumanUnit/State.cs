/*
 * Base of the human-unit state machine: HumanUnitBehaviour forwards orders, the mover's push and
 * stuck events, and each frame's update to whichever State is current.
 */
namespace Mars.UnitBehaviour.HumanUnit
{
    using System;
    using UnityEngine;

    public abstract class State
    {
        // data
        protected Action SwitchAndAttack;
        protected Action SwitchAndAggroAttack;

        // commands and requests
        public abstract void Move();

        public abstract void MoveAgressive();

        public abstract void Attack();

        public abstract void OnPushStart(Vector3 direction);

        public abstract void OnPushStop();

        public abstract void OnStuck();

        // events
        public abstract void OnUpdate();
    }
}
