/*
 * Deals damage without a projectile: while attacking, Update applies Damage directly to the target
 * once per attack period, and a pooled energy beam is drawn from the gun to the target.
 * StartAttack schedules the beam after AnimationDelay and holds back the first hit by the same
 * delay. StopAttack stops the latest beam and resets the timer.
 */
using UnityEngine;
using Mars.GameProperties;

using Mars.Effects;
using Evtebex.Utils;

namespace Mars.Weapons {
	public class RedLaserGun : MonoBehaviour, IWeapon {
		private const float AnimationDelay = 0.3f;

		public IUnit Target { get; set; }

		private bool Active;
		private float FireElapsedTime;

		private AttackFrequency AttackFrequency;
		private IUnit Unit;
		private Damage Damage;
		private IResourceManager ResourceManager;
		private Transform Transform;

		private EnergyBeam BeamEffect;

		public event System.Action HasFired = () => { };

		private System.Action ShowEffect = () => { };

		private UpdateTimer StartDelayTimer;

		private void Awake() {
			UnitComponents.Set(this);
			AttackFrequency = UnitProperties.Get<AttackFrequency>(this);
			Unit = gameObject.GetComponentAs<IUnit>();
			Damage = UnitProperties.Get<Damage>(this);
			ResourceManager = CompositionRoot.GetResourceManager();
			Transform = transform;
			StartDelayTimer = new UpdateTimer(gameObject);

			// Built once in Awake, but it reads Target only when it runs, so Target must be set by
			// the time the delay ends.
			ShowEffect = () => {
				var effectGO = ResourceManager.GetFromPool<EWeaponEffects>(EWeaponEffects.RedEnergyBeam);
				this.BeamEffect = effectGO.GetComponent<EnergyBeam>();
				var startPoint = Transform.position;
				var hitPoint = Target.GetClosestAimPoint(Transform.position);
		
				BeamEffect.Initialize(Unit, Target, Transform);
				BeamEffect.Play();
			};
		}
		
	
		
	
		

		void Update() {
			FireElapsedTime += Time.deltaTime;
			if (Active && FireElapsedTime > AttackPeriod) {
				FireElapsedTime = 0f;
				Fire();
			}
		}

		public void StartAttack() {
			Active = true;
			// Example: AttackFrequency 2 gives a 0.5 s period, so the first hit lands 0.8 s after
			// StartAttack, which is 0.5 s after the beam appears.
			FireElapsedTime = -AnimationDelay; // delays the first shot so the animation starts first
			StartDelayTimer.SetOnce(AnimationDelay, ShowEffect);
		}

		public void StopAttack() {
			Active = false;
			// Only the beam from the most recent ShowEffect is stopped.
			if (BeamEffect != null) {
				BeamEffect.Stop();
			}
			StartDelayTimer.SetNOOP();
		}



		private float AttackPeriod {
			get {
				return 1f / (float)AttackFrequency;
			}
		}

		private void Fire() {
			Target.TakeHit(Damage);
			HasFired();
		}
	}
}
