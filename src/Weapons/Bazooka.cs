/*
 * Launches homing rockets from the pool at a fixed rate. Awake caches the unit, the resource
 * manager and the damage, speed, splash and frequency properties. Update fires at Target whenever
 * the component is active and an attack period has passed. Muzzle effects added through Add are
 * played with each shot.
 */
using System;
using Mars.Effects;
using Mars.GameProperties;
using Evtebex;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Weapons
{
    public class Bazooka : MonoBehaviour, IEffectCollection, IProjectileEmitter, IWeapon
    {
        private const float AnimationDelay = 0.6f;

        private IUnit Unit;
        private IResourceManager ResourceManager;
        private Damage Damage;
        private ProjectileSpeed Speed;
        private SplashRadius SplashRadius;
        private AttackFrequency AttackFrequency;
        private bool Active;
        private float ShotElapsedTime;
        private Transform Transform;
        private ZeroList<IEffect> MuzzleEffects = new ZeroList<IEffect>();

        void Awake()
        {
            Transform = transform;
            Unit = gameObject.GetComponentAs<IUnit>();
            ResourceManager = CompositionRoot.GetResourceManager();
            Damage = UnitProperties.Get<Damage>(this);
            Speed = UnitProperties.Get<ProjectileSpeed>(this);
            SplashRadius = UnitProperties.Get<SplashRadius>(this);
            AttackFrequency = UnitProperties.Get<AttackFrequency>(this);
            UnitComponents.Set(this);
        }

        public event Action HasFired = () => { };

        public IUnit Target { get; set; }

        void Update()
        {
            // The elapsed time keeps growing even while the component is inactive, so StartAttack
            // has to clamp it.
            ShotElapsedTime += Time.deltaTime;

            if (Active && ShotElapsedTime > AttackPeriod)
            {
                ShotElapsedTime = 0;
                Fire(Target);
                HasFired();
            }
        }

        public void Fire(IUnit target)
        {
            var projectile = ResourceManager.GetFromPool<Projectiles, IProjectile2>(Projectiles.BazookaRocket);
            // The rocket has to be positioned before Launch, because Launch reads its current
            // position as the start point.
            projectile.Transform.position = Transform.position;
            projectile.Launch(target, Unit.Fraction, Speed, Damage, SplashRadius);

            foreach (var effect in MuzzleEffects)
            {
                effect.Play();
            }
        }

        public void Add(IEffect effect)
        {
            MuzzleEffects.Add(effect);
        }

        public void StartAttack()
        {
            Active = true;
            // Если выполняется неактивная задержка, режем ее до минимума
            if (ShotElapsedTime > AttackPeriod - AnimationDelay)
                ShotElapsedTime = AttackPeriod - AnimationDelay;
        }

        public void StopAttack()
        {
            Active = false;
        }

        private float AttackPeriod
        {
            get
            {
                return (1 / AttackFrequency);
            }
        }
    }
}
