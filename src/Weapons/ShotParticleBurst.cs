/*
 * Emits Burst particles, two by default, whenever the weapon on the same object raises HasFired;
 * the subscription is made once in Start.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars.Weapons {
	public class ShotParticleBurst : MonoBehaviour {
		public int Burst = 2;

		private ParticleSystem ParticleSystem;

		private IWeaponObsolete Weapon;

		private void Start() {
			ParticleSystem = GetComponent<ParticleSystem>();
			Weapon = gameObject.GetComponentAs<IWeaponObsolete>();
			Weapon.HasFired += OnShot;
		}

		void OnShot() {
			ParticleSystem.Emit(Burst);
		}
	}
}
