/*
 * Moves a barrel between Front and Back positions in Update and raises events at the ends. While
 * attacking and ready, it shuttles back and forth, raising HasFired on leaving Front and OnRecoil
 * on leaving Back. Otherwise it steers the barrel home to Front and marks the weapon ready there.
 */
using UnityEngine;
using Mars.GameProperties;
using Evtebex.Utils;
using System;

namespace Mars.Weapons {
	[Obsolete]
	public class WeaponRecoilObsolete : MonoBehaviour, IShotEventSource, IWeaponObsolete {
		public float Recoil = 0.2f;
		public float GunLenth;

		private Vector3 Front;
		private Vector3 Back;
		private Vector3 BarrelTarget;
		
		private AttackFrequency AttackFrequency;
		private bool WeaponReady;
		private bool Active;


		public event System.Action HasFired = () => { };
		public event System.Action OnRecoil = () => { };


		public void Awake() {
			AttackFrequency = UnitProperties.Get<AttackFrequency>(this);
			Front = transform.localPosition;
			// Example: GunLenth 5 and Recoil 0.2 put Back one unit behind Front along local Z.
			Back = Front + new Vector3(0f, 0f, -GunLenth * Recoil);

			var manager = gameObject.GetComponentAs<IWeaponSystem>();
			manager.AddWeapon(this);
		}

		public void StartAttack() {
			Active = true;
		}

		public void StopAttack() {
			Active = false;
		}

		private void Update() {
			if (Active && WeaponReady) {
				Fire();
			} else {
				GetReady();
			}
		}

		private void Fire() {
			var currentPos = transform.localPosition;
			if (currentPos == Back) {
				BarrelTarget = Front;
				OnRecoil();
			}
			if (currentPos == Front) {
				BarrelTarget = Back;
				HasFired();
			}
			Move(currentPos);
		}

		private void GetReady() {
			var currentPos = transform.localPosition;
			if (currentPos == Back ) {
				BarrelTarget = Front;
			}
			if (currentPos == Front) {
				WeaponReady = true;
				return;
			}
			Move(currentPos);
		}

		private void Move(Vector3 localPosition) {
			// With AttackFrequency 4 the barrel moves 2 units a second, so the one-unit trip takes
			// 0.5 s each way, giving one shot per second. MoveTowards lands exactly on the target,
			// which lets the equality checks above match.
			float step = (float)AttackFrequency / 2f * Time.deltaTime;
			transform.localPosition = Vector3.MoveTowards(localPosition, BarrelTarget, step);
		}
	}
}
