/*
 * Fires a single recoiling barrel at the target. Update counts time and fires only when attacking,
 * when the barrel is back in place and when one attack period has passed. Firing kicks the barrel
 * back, its backward-move event pushes it forward, and its forward-move event marks the cannon
 * ready again.
 */
using UnityEngine;
using Mars.GameProperties;
using Evtebex.Utils;

namespace Mars.Weapons {
	public class PlasmaCannon : MonoBehaviour, IBarrelCollection, IWeapon {

		private bool Active;

		private bool ReadyToFire = true;

		private BarrelRecoil Barrel;

		private float FireElapsedTime;

		private AttackFrequency AttackFrequency;

		public IUnit Target { get; set; }

		public event System.Action HasFired = () => { };

		private Awaker Awaker;

		private void Awake() {
			// Add also calls this method directly, before it reads AttackFrequency.
			if (Awaker.IsAwaked) {
				return;
			}
			var components = gameObject.GetComponentAs<Mars.UnitBehaviour.IBehaviourComponents>();
			components.SetAttacker(this);
			AttackFrequency = UnitProperties.Get<AttackFrequency>(this);
		}

		private void Update() {
			FireElapsedTime += Time.deltaTime;
			if (Active && ReadyToFire && FireElapsedTime > AttackPeriod) {
				FireElapsedTime = 0f;
				FireAndRecoil();
			}
		}

		public void StartAttack() {
			// With AttackFrequency 2 the period is 0.5 s, so the first shot comes 0.5 to 1 s after
			// the start.
			FireElapsedTime = -Random.Range(0f, 0.5f); // reset fire time with random offset
			Active = true;
		}

		public void StopAttack() {
			Active = false;
		}

		public void Add(Transform barrel) {
			Awake();
			var barrelRecoil = barrel.GetComponent<BarrelRecoil>();
			// A slower barrel is raised to the attack frequency; a faster one is left as it is.
			if (AttackFrequency > barrelRecoil.BarrelSpeed) {
				barrelRecoil.BarrelSpeed = AttackFrequency;
			}
			this.Barrel = barrelRecoil;

			Barrel.ForwardMoveCompleted += Ready;
			Barrel.BackwardMoveCompleted += Prepare;
		}

		private float AttackPeriod {
			get {
				return 1f / AttackFrequency;
			}
		}

		private void Prepare() {
			Barrel.MoveForward();
		}

		private void Ready() {
			ReadyToFire = true;
		}

		private void FireAndRecoil() {
			Barrel.Fire(Target);
			Barrel.MoveBackward();
			HasFired();
			ReadyToFire = false;
		}



	}
}
