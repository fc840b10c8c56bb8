/*
 * Tracks a unit's hit points against its MaxHealth property and reports changes through events.
 * Enabling the object refills health to the maximum and resolves the initialization promise;
 * disabling swaps in a fresh unresolved promise for the next enable. Hit lowers health unless
 * Immortal is set, raises Dying once when health first reaches zero or below, then reports the
 * damage and the new health fraction. Update reports the position whenever the transform has
 * moved, and once right after each enable.
 */
using System;
using Mars.Effects;
using Mars.UnitBehaviour;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class Health : MonoBehaviour, IHealth
    {
        public bool Immortal { get; set; }
        public float CurrentHealth { get; set; }
        public float DeferredDamage { get; set; }

        public event Action Dying = () => { };
        public event Action<float> DamageRecieved = (value) => { };
        public event Action<float> HealthChanged = (value) => { };
        public event Action<Vector3> UnitMoved = (position) => { };
        public event Action HealthBarRequested = () => { };

        /// <summary>
        /// Resolved with the health fraction in OnEnable, which is 1 because health was just
        /// filled.
        /// </summary>
        private Deferred<float> Initialization = new Deferred<float>();
        
        protected IUnit Unit;
        protected GameProperties.MaxHealth MaxHealth;
        protected Transform Transform; 
        protected IResourceManager ResourceManager;

        private bool FirstUpdate;

        protected virtual void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
            Unit = gameObject.GetComponentAs<IUnit>();
            var unitBehaviour = gameObject.GetComponentAs<Mars.UnitBehaviour.IBehaviourComponents>();
            // Registers this component with the unit's behaviour components; Awake needs both
            // IUnit and IBehaviourComponents on this GameObject.
            unitBehaviour.SetHealth(this);
            MaxHealth = Unit.Properties.Get<GameProperties.MaxHealth>();
            Transform = transform;
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
            FirstUpdate = true;
            
            CurrentHealth = MaxHealth;
            Initialization.Resolve(CurrentHealth / MaxHealth);
        }

        protected virtual void Update()
        {
            if (Transform.hasChanged || FirstUpdate)
            {
                UnitMoved(transform.position);
                // Reset after reporting, so only later moves set it again.
                Transform.hasChanged = false;
                FirstUpdate = false;
            }
        }

        protected virtual void OnDisable()
        {
            Initialization = new Deferred<float>();
        }

        public virtual void Restore()
        {
            // Reactivating runs OnEnable, which refills health and resolves a new initialization
            // promise.
            gameObject.SetActive(true);
        }

        public virtual void Hit(float damage)
        {
            // Death is checked before and after the hit, so Dying fires only on the crossing: 10
            // health hit for 15 drops to -5 and fires Dying once, and later hits do not fire it.
            bool deathFlag = IsDead;
            
            if (!Immortal)
            {
                CurrentHealth -= damage;
            }

            if (!deathFlag && IsDead)
            {
                Dying();
            }

            DamageRecieved(damage);
            // The fraction may be negative: -5 out of 100 reports -0.05.
            HealthChanged(CurrentHealth / MaxHealth);
        }

        public virtual void Hit(HitInfo info)
        {
            bool deathFlag = IsDead;
            
            if (!Immortal)
            {
                CurrentHealth -= info.Damage;
            }

            if (!deathFlag && IsDead)
            {
                Dying();
            }
            
            DamageRecieved(info.Damage);
            HealthChanged(CurrentHealth / MaxHealth);
            
            HitEffect(info, Unit.UnitType);
        }

        public bool IsDead => CurrentHealth <= 0;

        public virtual void Die()
        {
            // Sets health to zero without raising Dying, then deactivates, which replaces the
            // initialization promise.
            CurrentHealth = 0;
            gameObject.SetActive(false);
        }

        public void ShowHealthBar()
        {
            HealthBarRequested();
        }

        protected void Restore(float points)
        {
            // Clamped to 0..MaxHealth: 90 plus 20 with a maximum of 100 gives 100.
            CurrentHealth = Mathf.Clamp(CurrentHealth + points, 0, MaxHealth);
            HealthChanged(CurrentHealth / MaxHealth);
        }
        
        private void HitEffect(HitInfo info, Units itemType)
        {
            // The effect is chosen from the hit's source and this unit's type; None shows nothing.
            var effect = WeaponEffectMapper.GetHitEffect(info.From, itemType);

            if (effect != WeaponHitEffectEnum.None)
            {
                BlastEffectParticles particles = ResourceManager.GetFromPool<WeaponHitEffectEnum, BlastEffectParticles>(effect);
                particles.transform.position = info.Position;
                // Pooled particles are placed at the hit point, facing along the surface normal.
                particles.transform.LookAt(info.Position + info.Normal);
                particles.Play();
            }
        }
        
        public IPromise<float> WaitForInitialization()
            => Initialization;
    }
}
