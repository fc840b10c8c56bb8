/*
 * Fires on a fixed period that restarting cannot shorten, because StartAttack takes into account
 * how long ago the last shot was.
 */
using UnityEngine;
using System;
using Mars.UnitBehaviour;
using Mars.GameProperties;
using Evtebex;

namespace Mars.Weapons
{
    /// <summary>
    /// Вешается на юнита чтобы он стрелял из оружия
    /// </summary>
    public class AttackerPeriodWeapon : AttackerBase, IShotEventSource
    {
        public event Action OnRecoil = () => { };
        private float LastShotTime;

        public override void StartAttack()
        {
            // 1/AttackFrequency - период атаки
            var attackPeriod = (1f / AttackFrequency);
            var now = Time.time - LastShotTime;
            if (now > attackPeriod)
            {
                // A shot longer than one period ago gives the usual 0.6 second wait after the
                // start.
                ShotTimer = attackPeriod - AnimationDelay;
            }
            else
            {
                // Otherwise the wait is (period − elapsed) + 0.6. For a period of 2 and a last
                // shot 0.5 seconds ago, the timer starts at −0.1 and needs 2.1 more seconds, so
                // the next shot comes 2.6 seconds after the previous one.
                ShotTimer = now - AnimationDelay;
            }
            Active = true;
        }

        protected override void ShotEvent()
        {
            base.ShotEvent();
            LastShotTime = Time.time;
        }
    }
}
