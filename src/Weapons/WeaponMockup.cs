/*
 * An IWeapon with no behavior: it is never ready, returns no target, ignores SetTarget and does
 * nothing on start or stop.
 */
using UnityEngine;
using Mars.GameProperties;
using System;
using Evtebex.Utils;

namespace Mars.Weapons {
	public class WeaponMockup : IWeapon {
		public IUnit Target { get; set; }

		public event System.Action HasFired = () => { };

		public void Awake() {

		}

		public bool Ready {
			get {
				return false;
			}
		}

		public void SetTarget(IUnit item) {

		}

		public IUnit GetTarget() {
			return null;
		}

		public void StartAttack() {
		}

		public void StopAttack() {
		}



	}
}
