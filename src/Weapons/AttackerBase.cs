/*
 * Drives a timed attack loop for a unit. Awake reads the unit's attack radius, frequency, damage
 * and projectile speed from its properties and hands this component to SetAttacker. StartAttack
 * arms a shot timer, and Update advances it only while a live target is in reach, raising HasFired
 * each time a full attack period passes. Subclasses change the cycle by overriding StartAttack,
 * StopAttack, Ready or ShotEvent.
 */
using System;
using Mars.GameProperties;
using Mars.UnitBehaviour;
using UnityEngine;
using Evtebex.Utils;
using Evtebex;

namespace Mars.Weapons
{
    public abstract class AttackerBase : MonoBehaviour, IWeapon
    {
        protected const float AnimationDelay = 0.6f;
        protected IUnit Unit;
        protected AttackRadius AttackRadius;
        protected AttackFrequency AttackFrequency;
        protected Damage Damage;
        protected ProjectileSpeed BulletSpeed;
        protected bool Active;

        protected AttackerBase()
        {
        }

        protected float ShotTimer;
        private IScanner Scanner;

        public IUnit Target { get; set; }

        protected virtual void Awake()
        {
            Unit = gameObject.GetComponentAs<IUnit>();
            var components = gameObject.GetComponentAs<IBehaviourComponents>();
            components.SetAttacker(this);
            Scanner = gameObject.GetComponentAs<IScanner>();
            // Unit must already be set at this point, because every property below is read from
            // Unit.Properties.
            AttackRadius = Unit.Properties.Get<AttackRadius>();
            AttackFrequency = Unit.Properties.Get<AttackFrequency>();
            Damage = Unit.Properties.Get<Damage>();
            BulletSpeed = Unit.Properties.Get<ProjectileSpeed>();
        }

        /// <summary>
        /// The empty starting handler lets ShotEvent raise the event without a null check.
        /// </summary>
        public event Action HasFired = () => { };

        public virtual void StartAttack()
        {
            var attackPeriod = (1f / AttackFrequency);
            // The timer starts one AnimationDelay short of a full period, so the first shot comes
            // 0.6 seconds of ready time after StartAttack. With AttackFrequency 0.5 the period is
            // 2, the timer starts at 1.4 and the shot fires once it passes 2.
            ShotTimer = attackPeriod - AnimationDelay;
            Active = true;
        }

        public virtual void StopAttack()
        {
            Active = false;
        }

        protected virtual bool Ready
        {
            get
            {
                // Нет цели - нет атаки
                if (Target == null || Target.IsDead() || Active == false)
                {
                    return false;
                }

                var reachable = Scanner.IsReachable(Target.GroundPosition,
                    AttackRadius * (float) AttackRadius);
                return reachable;
            }
        }

        protected virtual void Update()
        {
            if (!Ready)
            {
                return;
            }

            // Time is added only on frames where Ready holds, so time without a target or out of
            // reach does not count toward the next shot.
            ShotTimer += Time.deltaTime;
            var attackPeriod = (1f / AttackFrequency);
            if (ShotTimer > attackPeriod)
            {
                ShotEvent();
            }
        }

        protected virtual void ShotEvent()
        {
            ShotTimer = 0;
            HasFired();
        }
    }
}
