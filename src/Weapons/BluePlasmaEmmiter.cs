/*
 * Fires pooled plasma projectiles from this object's position. Awake caches the unit and its
 * damage and speed, and hands this emitter to the IEmitterCollection on the same object. Each Fire
 * takes a projectile from the pool, places it at the muzzle, launches it on the owning unit's side
 * and plays the registered muzzle effects.
 */
using Mars.Effects;
using Mars.GameProperties;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Weapons
{
    public class BluePlasmaEmmiter : MonoBehaviour, IEffectCollection, IProjectileEmitter
    {
        private IUnit Unit;
        private Damage Damage;
        private ProjectileSpeed Speed;
        private IResourceManager ResourceManager;
        private IEmitterCollection EmiterCollection;
        private Transform Transform;
        private ZeroList<IEffect> MuzzleEffects = new ZeroList<IEffect>();

        void Awake()
        {
            Unit = gameObject.GetComponentAs<IUnit>();
            ResourceManager = CompositionRoot.GetResourceManager();
            Damage = UnitProperties.Get<Damage>(this);
            Speed = UnitProperties.Get<ProjectileSpeed>(this);
            Transform = transform;
            EmiterCollection = MonoExtensions.GetComponentAs<IEmitterCollection>(gameObject);
            EmiterCollection.Add(this);
        }

        public void Fire(IUnit target)
        {
            var go = ResourceManager.GetFromPool<Projectiles>(Projectiles.BluePlasmaProjectile);
            var projectile = MonoExtensions.GetComponentAs<IProjectile2>(go);
            // The position is set before Launch, because Launch takes the current position as both
            // the start point and the hit detector's first point.
            projectile.Transform.position = Transform.position;
            // A splash radius of 0 means the projectile damages only its target.
            projectile.Launch(target, Unit.Fraction, Speed, Damage, 0);
            foreach (var effect in MuzzleEffects)
            {
                effect.Play();
            }
        }

        public void Add(IEffect effect)
        {
            MuzzleEffects.Add(effect);
        }
    }
}
