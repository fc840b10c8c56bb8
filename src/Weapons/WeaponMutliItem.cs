/*
 * Registers with the object's weapon system and turns its calls into events. Each StartAttack
 * raises HasFired, and StopAttack raises OnRecoil only once per start, so repeated stops do
 * nothing.
 */
using UnityEngine;
using Mars.GameProperties;

using Evtebex.Utils;

namespace Mars.Weapons {
	public class WeaponMutliItem : MonoBehaviour , IShotEventSource, IWeaponObsolete {
		public event System.Action HasFired = () => { };
		public event System.Action OnRecoil = () => { };

		private bool IsRecoiled = true;

		public void StartAttack() {
			IsRecoiled = false;
			HasFired();
		}

		public void StopAttack() {
			if (IsRecoiled) {
				return;
			}
			IsRecoiled = true;
			OnRecoil();
		}

		private void Awake() {
			var manager = gameObject.GetComponentAs<IWeaponSystem>();
			manager.AddWeapon(this);
		}

	}
}
