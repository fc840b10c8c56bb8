/*
 * Launches pooled projectiles from this object's position toward a target and plays every
 * registered muzzle effect with each shot. Awake reads the owning unit, the damage and the
 * projectile speed once, and registers this emitter with the emitter collection on the same
 * object.
 */
using UnityEngine;
using Mars.GameProperties;
using Evtebex.Collections;
using Evtebex.Utils;
using Mars.Effects;

namespace Mars.Weapons {
	public class PlasmaSphereEmitter : MonoBehaviour, IEffectCollection, IProjectileEmitter {
		private IUnit Unit;
		private Damage Damage;
		private ProjectileSpeed Speed;
		private IResourceManager ResourceManager;
		private ZeroList<IEffect> MuzzleEffects = new ZeroList<IEffect>();
		private IEmitterCollection EmiterCollection;
		private Transform Transform;

		private void Awake() {
			Unit = gameObject.GetComponentAs<IUnit>();
			ResourceManager = CompositionRoot.GetResourceManager();
			this.Damage = UnitProperties.Get<Damage>(this);
			this.Speed = UnitProperties.Get<ProjectileSpeed>(this);
			this.Transform = transform;
			EmiterCollection = gameObject.GetComponentAs<IEmitterCollection>();
			EmiterCollection.Add(this);
		}

		public void Fire(IUnit target) {
			var go = ResourceManager.GetFromPool<Projectiles>(Projectiles.AlienWarriorBullet);
			var projectile = go.GetComponentAs<IProjectile2>();
			projectile.Transform.position = Transform.position;
			// The projectile gets the shooter's fraction along with the speed and damage read in
			// Awake.
			projectile.Launch(target, Unit.Fraction, Speed, Damage);

			foreach (var effect in MuzzleEffects) {
				effect.Play();
			}

		}

		/// <summary>
		/// Effects collected here are all played on every Fire.
		/// </summary>
		public void Add(IEffect effect) {
			MuzzleEffects.Add(effect);
		}
	}
}
