/*
 * Launches a pooled single-bullet projectile from this object's position toward the target, then
 * emits one particle from the attached system. The projectile carries the unit's fraction with the
 * damage and speed read in Awake. Awake also registers this emitter with the emitter collection on
 * the same object.
 */
using UnityEngine;
using Mars.GameProperties;
using Evtebex.Utils;

namespace Mars.Weapons {
	public class YellowPlasmaEmitter : MonoBehaviour, IProjectileEmitter {
		private IUnit Unit;
		private Damage Damage;
		private ProjectileSpeed Speed;
		private IResourceManager ResourceManager;
		private IEmitterCollection EmiterCollection;
		private Transform Transform;

		private ParticleSystem ParticleSystem;

		private void Awake() {
			Unit = gameObject.GetComponentAs<IUnit>();
			ResourceManager = CompositionRoot.GetResourceManager();
			this.Damage = UnitProperties.Get<Damage>(this);
			this.Speed = UnitProperties.Get<ProjectileSpeed>(this);
			EmiterCollection = gameObject.GetComponentAs<IEmitterCollection>();
			EmiterCollection.Add(this);
			Transform = transform;
			ParticleSystem = GetComponent<ParticleSystem>();
		}

		public void Fire(IUnit target) {
			var go = ResourceManager.GetFromPool<Projectiles>(Projectiles.AlienGunSingleBullet);
			var projectile = go.GetComponentAs<IProjectile2>();
			// Placing the projectile before Launch makes it start from the emitter.
			projectile.Transform.position = Transform.position;
			projectile.Launch(target, Unit.Fraction, Speed, Damage);

			ParticleSystem.Emit(1);
		}

	}
}
