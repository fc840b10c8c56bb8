/*
 * Fires pooled fragment bombs. Awake hands this emitter to the IEmitterCollection on the same
 * object and caches a particle system. Each Fire takes a bomb from the pool, hands it the owning
 * unit, the target and this object's position through FragBombMover.Shot, and emits one muzzle
 * particle.
 */
using Mars.Effects;
using Mars.GameProperties;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Weapons
{
    public class FragmentBombEmitter : MonoBehaviour, IProjectileEmitter
    {
        private ProjectileSpeed Speed;
        private IResourceManager ResourceManager;
        private IEmitterCollection EmiterCollection;
        private ParticleSystem ParticleSystem;

        void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
            Speed = UnitProperties.Get<ProjectileSpeed>(this);
            EmiterCollection = MonoExtensions.GetComponentAs<IEmitterCollection>(gameObject);
            EmiterCollection.Add(this);
            ParticleSystem = GetComponent<ParticleSystem>();
        }

        public void Fire(IUnit target)
        {
            var go = ResourceManager.GetFromPool<Projectiles>(Projectiles.AlienTurretAntiunit);
            var mover = go.GetComponent<FragBombMover>();
            // The owner is looked up again on every shot instead of being cached in Awake.
            var owner = MonoExtensions.GetComponentAs<IUnit>(gameObject);
            mover.Shot(owner, target, transform.position);
            ParticleSystem.Emit(1);
        }
    }
}
