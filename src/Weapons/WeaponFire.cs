/*
 * Plays the object's particle system every time the weapon on the same object raises HasFired; the
 * subscription is made once in Start.
 */
using UnityEngine;
using Mars.GameProperties;

using Evtebex.Utils;

namespace Mars.Weapons {
	public class WeaponFire : MonoBehaviour {
		private ParticleSystem ParticleSystem;

		private IWeaponObsolete Weapon;


		void Start() {
			ParticleSystem = GetComponent<ParticleSystem>();
			Weapon = gameObject.GetComponentAs<IWeaponObsolete>();
			Weapon.HasFired += OnShot;

		}

		void OnDestroy() {
		}

		void OnShot() {
			ParticleSystem.Play();
		}
	}
}
