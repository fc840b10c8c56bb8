/*
 * Emits one particle each time the object's weapon fires. It subscribes on enable and unsubscribes
 * on disable, so a disabled object emits nothing.
 */
using UnityEngine;
using Evtebex.Utils;
using System;

namespace Mars.Weapons {
	[Obsolete]
	public class ShotParticle : MonoBehaviour {
		private ParticleSystem ParticleSystem;

		private IWeaponObsolete Weapon;

		private void OnEnable() {
			ParticleSystem = GetComponent<ParticleSystem>();
			Weapon = gameObject.GetComponentAs<IWeaponObsolete>();
			Weapon.HasFired += OnShot;
		}

		private void OnDisable() {
			Weapon.HasFired -= OnShot;
		}

		void OnShot() {
			ParticleSystem.Emit(1);
		}
	}
}
