/*
 * Resolves each shot as a 5-unit raycast forward through LayerMask. A hit is applied only to a
 * living IUnit of another fraction, using the attacker's damage and unit type with the hit point
 * and normal.
 */
using UnityEngine;
using Mars.GameProperties;
using Evtebex.Utils;

namespace Mars.Weapons {
	public class WeaponMelee : MonoBehaviour {
		public LayerMask LayerMask;

		private void Start() {
			Unit = gameObject.GetComponentAs<IUnit>();
			Weapon = gameObject.GetComponentAs<IWeaponObsolete>();
			Weapon.HasFired += OnShot;
			Damage = Unit.Properties.Get<Damage>();
		}

		void OnDestroy() {
			Weapon.HasFired -= OnShot;
		}

		void OnShot() {
			RaycastHit hitInfo;
			bool isHit = Physics.Raycast(new Ray(transform.position, transform.forward), out hitInfo, 5f, LayerMask);
			if (isHit) {
				var target = hitInfo.collider.gameObject.GetComponentAs<IUnit>();
				// Hits on non-units, dead units and allies end here without damage.
				if (target == null || target.IsDead() || target.Fraction == Unit.Fraction) {
					return;
				}
				var hit = new HitInfo((float)Damage,Unit.UnitType,hitInfo.point, hitInfo.normal);
				target.TakeHit(hit);
			}
		}

		private IUnit Unit;

		private IWeaponObsolete Weapon;

		private Damage Damage;
	}
}
