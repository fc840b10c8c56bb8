/*
 * Fires two recoiling barrels together at the target, using the same cycle as a single cannon.
 * Update fires when the weapon is attacking, is ready and is past one attack period, and both
 * barrels then kick back. The first barrel's move events drive the shared cycle: its backward move
 * pushes both barrels forward, and its forward move marks the weapon ready.
 */
using UnityEngine;
using Mars.GameProperties;
using Evtebex.Utils;


namespace Mars.Weapons {
	public class TwinPlasmaCannon : MonoBehaviour, IBarrelCollection, IWeapon {

		private bool Active;
		private bool ReadyToFire = true;
		private BarrelRecoil Barrel1, Barrel2;
		private float FireElapsedTime;
		private AttackFrequency AttackFrequency;
		public IUnit Target { get; set; }
		public event System.Action HasFired = () => { };

		private AudioManager AudioManager;

		private Awaker Awaker;

		private void Awake() {
			if (Awaker.IsAwaked) {
				return;
			}
			this.AudioManager = CompositionRoot.GetAudioManager();
			var components = gameObject.GetComponentAs<Mars.UnitBehaviour.IBehaviourComponents>();
			components.SetAttacker(this);
			AttackFrequency = UnitProperties.Get<AttackFrequency>(this);

		}

		void Update() {
			FireElapsedTime += Time.deltaTime;
			if (Active && ReadyToFire && FireElapsedTime > AttackPeriod) {
				FireElapsedTime = 0f;
				FireAndRecoil();
			}
		}

		public void StartAttack() {
			FireElapsedTime = -Random.Range(0f, 0.5f); // reset fire time with random offset
			Active = true;
		}

		public void StopAttack() {
			Active = false;
		}

		public void Add(Transform barrel) {
			// Running setup here makes sure AttackFrequency is read before the comparison below.
			Awake();

			var barrelRecoil = barrel.GetComponent<BarrelRecoil>();
			if (AttackFrequency > barrelRecoil.BarrelSpeed) {
				barrelRecoil.BarrelSpeed = AttackFrequency;
			}


			// The first call takes Barrel1 and its events, and any later call overwrites Barrel2,
			// whose own events stay unused. Fire and Prepare use both barrels, so two must be
			// added.
			if (Barrel1 == null) {
				this.Barrel1 = barrelRecoil;
				Barrel1.ForwardMoveCompleted += Ready;
				Barrel1.BackwardMoveCompleted += Prepare;
			} else {
				Barrel2 = barrelRecoil;
			}
		}

		private float AttackPeriod {
			get {
				return 1f / AttackFrequency;
			}
		}



		private void Prepare() {
			Barrel1.MoveForward();
			Barrel2.MoveForward();
		}

		private void Ready() {
			ReadyToFire = true;
		}

		private void FireAndRecoil() {
			Barrel1.Fire(Target);
			Barrel2.Fire(Target);
			Barrel1.MoveBackward();
			Barrel2.MoveBackward();
			ReadyToFire = false;
			HasFired();
		}



	}
}
