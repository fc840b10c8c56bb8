/*
 * Keeps particle emission switched on for EmissionTime seconds after each shot. Emission starts
 * off, and every shot turns it on and restarts the countdown, so rapid shots keep it on
 * continuously.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars.Weapons {
	public class ShotParticleTime : MonoBehaviour {

		public float EmissionTime = 0.5f;

		private ParticleSystem ParticleSystem;

		private IWeaponObsolete Weapon;

		private float EmissionTimeCountdown;



		private void Awake() {
			ParticleSystem = GetComponent<ParticleSystem>();
			ParticleSystem.enableEmission = false;
			Weapon = gameObject.GetComponentAs<IWeaponObsolete>();
			Weapon.HasFired += OnShot;
		}

		private void Update() {
			if (EmissionTimeCountdown > 0f) {
				EmissionTimeCountdown -= Time.deltaTime;
				// With the default 0.5 s, emission stops on the first frame after half a second
				// passes without a shot.
				if (EmissionTimeCountdown <= 0f) {
					ParticleSystem.enableEmission = false;
				}
			}
		}

		private void OnDestroy() {
			Weapon.HasFired -= OnShot;
		}

		void OnShot() {
			ParticleSystem.enableEmission = true;
			EmissionTimeCountdown = EmissionTime;
		}
	}
}
