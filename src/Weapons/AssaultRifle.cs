/*
 * Fires at Target at the unit's AttackFrequency while attacking. Awake registers the component as
 * the unit's attacker and reads Damage and AttackFrequency. StartAttack and StopAttack gate
 * Update, which fires once the elapsed time passes one period, resetting it to zero, so frame
 * overshoot is dropped. Each shot sends a HitInfo to Target, plays every added effect, then raises
 * HasFired.
 */
using System;
using Mars.Effects;
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Weapons
{
    public class AssaultRifle : MonoBehaviour, IEffectCollection, IWeapon
    {
        private const float AnimationDelay = 0.6f;

        /// <summary>
        /// The empty handler lets Update raise the event with no null check.
        /// </summary>
        public event Action HasFired = () => {};
        public IUnit Target { get; set; }

        IUnit Unit;

        private ZeroList<IEffect> Effects = new ZeroList<IEffect>();

        private Transform Transform;
        private Damage Damage;
        private AttackFrequency AttackFrequency;
        private bool Active;

        private float ShotElapsedTime;

        protected virtual void Awake()
        {
            Transform = transform;
            IBehaviourComponents components = gameObject.GetComponentAs<IBehaviourComponents>();
            components.SetAttacker(this);
            Unit = gameObject.GetComponentAs<IUnit>();
            Damage = UnitProperties.Get<Damage>(this);
            AttackFrequency = UnitProperties.Get<AttackFrequency>(this);
        }

        public void StartAttack()
        {
            // Primes the timer so the first shot comes about 0.6 s after the start at any rate.
            // With frequency 0.5 the period is 2 s, so the timer starts at 1.4 and passes 2 after
            // 0.6 s more.
            ShotElapsedTime = AttackPeriod - AnimationDelay;
            Active = true;
        }

        public void StopAttack()
        {
            Active = false;
        }

        protected virtual void Update()
        {
            ShotElapsedTime += Time.deltaTime;
            if (Active && ShotElapsedTime > AttackPeriod) {
                ShotElapsedTime = 0f;
                Fire();
                HasFired();
            }
        }

        private float AttackPeriod
        {
            get { return 1 / (float)AttackFrequency; }
        }

        private void Fire()
        {
            Layers layer = (Unit.Fraction == Fractions.Player) 
                ? Layers.BodyEnemy 
                : Layers.BodyPlayer;
            int layerMask = 1 << (int)layer;
            Vector3 point = Target.GetDefaultAimPoint();
            Ray ray = new Ray(Transform.position, point - Transform.position);
            RaycastHit hitInfo;
            Vector3 position;
            Vector3 normal;
            // The ray supplies only the hit position and normal; the damage goes to Target even if
            // another unit on the layer is hit first. On a miss, the aim point is used with a
            // normal pointing back toward the rifle.
            if (Physics.Raycast(ray, out hitInfo, 1000f, layerMask)) {
                position = hitInfo.point;
                normal = hitInfo.normal;
            }
            else {
                position = point;
                normal = -(point - transform.position).normalized;
            }
            HitInfo hit = new HitInfo((float)Damage, Unit.UnitType, position, normal);
            Target.TakeHit(hit);

            foreach (IEffect effect in Effects) {
                effect.Play();
            }
        }

        public void Add(IEffect effect)
        {
            Effects.Add(effect);
        }
    }
}
