/*
 * Defines the orders and events every alien unit state answers; the states shown carry them out on
 * their AlienUnitBehaviour and switch it by assigning AI.State.
 */
using System;
using UnityEngine;

namespace Mars.UnitBehaviour.AlienUnit
{
    public abstract class State
    {
        public abstract void Move();

        public abstract void Follow();

        public abstract void MoveAggressive(IRoute route);

        public abstract void MoveAggressive();

        public abstract void Attack();

        public abstract void OnPushStart(Vector3 direction);

        public abstract void OnPushStop();

        public abstract void OnStuck();

        public abstract void OnUpdate();

        protected Action SwitchAndAttack;
        protected Action SwitchAndAggroAttack;
    }
}
