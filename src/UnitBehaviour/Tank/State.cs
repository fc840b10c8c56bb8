/*
 * The base for tank states. Each state decides how to handle orders, push and stuck events, and
 * per-frame updates, and switches the tank's State itself.
 */
using System;
using UnityEngine;

namespace Mars.UnitBehaviour.Tank
{
    public abstract class State
    {
        protected Action SwitchAndAttack;
        protected Action SwitchAndAggroAttack;

        public abstract void Move();
        public abstract void MoveAgressive();
        public abstract void Attack();
        public abstract void OnPushStart(Vector3 direction);
        public abstract void OnPushStop();
        public abstract void OnStuck();
        public abstract void OnUpdate();
    }
}
