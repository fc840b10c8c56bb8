/*
 * Fires whatever single projectile emitter has been handed to it, once per attack period while
 * active, and raises HasFired after each shot. Awake passes this component to UnitComponents.Set
 * and reads the unit's attack frequency.
 */
using System;
using Mars.GameProperties;
using UnityEngine;

namespace Mars.Weapons
{
    public class Cannon : MonoBehaviour, IEmitterCollection, IWeapon
    {
        public event Action HasFired = () => { };
        private bool Active;
        private float FireElapsedTime;
        private AttackFrequency AttackFrequency;
        private IProjectileEmitter Emmiter;
        
        public IUnit Target { get; set; }

        void Awake()
        {
            UnitComponents.Set(this);
            AttackFrequency = UnitProperties.Get<AttackFrequency>(this);
        }

        void Update()
        {
            FireElapsedTime += Time.deltaTime;

            if (Active && FireElapsedTime > AttackPeriod)
            {
                FireElapsedTime = 0;
                Fire();
            }
        }
        
        public void StartAttack()
        {
            // A negative random start of up to 0.2 seconds delays the first shot to between one
            // period and one period plus 0.2 seconds. For a 1-second period the first shot comes
            // 1.0 to 1.2 seconds after the start.
            FireElapsedTime = -UnityEngine.Random.Range(0, 0.2f);
            Active = true;
        }

        public void StopAttack()
        {
            Active = false;
        }

        public void Add(IProjectileEmitter emitter)
        {
            // Only one emitter is kept; a later call replaces the earlier one.
            Emmiter = emitter;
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
            Emmiter.Fire(Target);
            HasFired();
        }
    }
}
