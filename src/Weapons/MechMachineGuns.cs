/*
 * Deals instant damage to the current target once per attack period while active. Awake passes
 * this component to SetAttacker and reads the unit's damage and attack frequency. Each shot casts
 * a ray toward the target only to find where the impact lands and which way it faces. Damage then
 * goes to Target through a HitInfo, and the registered effects are played.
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
    public class MechMachineGuns : MonoBehaviour, IEffectCollection, IWeapon
    {
        public IUnit Target { get; set; }

        private const float AnimationDelay = 0.6f;

        private IUnit Unit;
        private Transform Transform;
        private Damage Damage;
        private AttackFrequency AttackFrequency;
        private bool Active;
        private float ShotElapsedTime;

        void Awake()
        {
            Transform = transform;
            var components = gameObject.GetComponentAs<Mars.UnitBehaviour.IBehaviourComponents>();
            components.SetAttacker(this);
            Unit = gameObject.GetComponentAs<IUnit>();
            Damage = UnitProperties.Get<Damage>(this);
            AttackFrequency = UnitProperties.Get<AttackFrequency>(this);
        }

        public event Action HasFired = () => { };

        public void StartAttack()
        {
            // Each start sets the elapsed time to period − 0.6, so the first shot always comes 0.6
            // seconds later, even after a short stop.
            ShotElapsedTime = AttackPeriod - AnimationDelay;
            Active = true;
        }

        public void StopAttack()
        {
            Active = false;
        }

        private ZeroList<IEffect> Effects = new ZeroList<IEffect>();

        protected virtual void Update()
        {
            // The elapsed time grows while inactive too, but StartAttack overwrites it, so idle
            // time never brings a shot forward.
            ShotElapsedTime += Time.deltaTime;

            if (Active && ShotElapsedTime > AttackPeriod)
            {
                ShotElapsedTime = 0;
                Fire();
                HasFired();
            }
        }

        private float AttackPeriod
        {
            get
            {
                return (1 / AttackFrequency);
            }
        }

        private void Fire()
        {
            Layers targetLayer = Unit.Fraction == Fractions.Player ? Layers.Enemy_Fraction : Layers.Player_Fraction;
            var mask = 1 << (int)targetLayer;
            var endPoint = Target.GetDefaultAimPoint();
            var ray = new Ray(Transform.position, endPoint - Transform.position);

            RaycastHit hit;
            Vector3 position;
            Vector3 hitNormal;
            // The ray is limited to 1000 units and to the opposing side's layer. Whatever it
            // strikes sets only the impact point and normal.
            if (Physics.Raycast(ray, out hit, 1000, mask))
            {
                position = hit.point;
                hitNormal = hit.normal;
            }
            else
            {
                position = endPoint;
                // Without a hit, the impact is put at the aim point with a normal facing back
                // toward the gun.
                hitNormal = -(endPoint - transform.position).normalized;
            }
            HitInfo hitInfo = new HitInfo((float)Damage, Unit.UnitType, position, hitNormal);
            // Damage always goes to Target, even if the ray struck another unit or nothing at all.
            Target.TakeHit(hitInfo);
            foreach (var effect in Effects)
                effect.Play();
        }

        public void Add(IEffect effect)
        {
            Effects.Add(effect);
        }
    }
}
