/*
 * Applies instant damage whenever the unit's weapon raises HasFired. It casts a ray from this
 * object toward the target's aim point on the opposing side's body layer. It damages at the hit
 * point, or at the aim point when the ray misses. The Damager is built once in Awake, with splash
 * when the unit has a positive SplashRadius.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars
{
	[System.Obsolete]
	public class ShotDirect : MonoBehaviour
	{
		IUnit Unit;

		Weapons.IWeaponObsolete Weapon;
		Weapons.IWeapon Attacker;
		Damager Damager;

		bool UseSplash;

		void Awake()
		{
			Unit = gameObject.GetComponentAs<IUnit>();
			Attacker = gameObject.GetComponentAs<Weapons.IWeapon>();
			Weapon = gameObject.GetComponentAs<Weapons.IWeaponObsolete>();
			Weapon.HasFired += OnShot;
			
			var damage = UnitProperties.Get<GameProperties.Damage>(this);
			var splashRadius = UnitProperties.Get<GameProperties.SplashRadius>(this);
			// A missing SplashRadius property, or a value of zero or less, means single-target
			// damage.
			UseSplash = splashRadius != null && (float)splashRadius > 0;
			if (UseSplash)
			{
				Damager = new Damager(Unit, (float)damage, (float)splashRadius);
			}
			else
			{
				Damager = new Damager(Unit, (float)damage);
			}
		}

		void OnDestroy()
		{
			Weapon.HasFired -= OnShot;
		}

		void OnShot()
		{
			var target = Attacker.Target;
			// A shot at a missing, dead or same-side target does nothing.
			if (target == null || target.IsDead() || target.Fraction == Unit.Fraction)
			{
				return;
			}

			var maskString = 
				Unit.Fraction == Fractions.Player
					? Layers.BodyEnemy.GetName()
					: Layers.BodyPlayer.GetName();
			var layer = LayerMask.NameToLayer(maskString);
			// Turns the layer index into a one-bit mask, so the ray hits only bodies of the
			// opposing side.
			var layerMask = 1 << layer;

			Vector3 position;
			Vector3 normal;
			RaycastHit hitInfo;
			var ray = new Ray(transform.position, target.GetDefaultAimPoint() - transform.position);
			if (Physics.Raycast(ray, out hitInfo, 1000f, layerMask))
			{
				position = hitInfo.point;
				normal = hitInfo.normal;
			}
			else
			{
				var aimPoint = target.GetDefaultAimPoint();
				position = aimPoint;
				// On a miss, the normal points back toward the shooter.
				normal = -(aimPoint - transform.position).normalized;
			}
			
			if (UseSplash)
			{
				Damager.SplashDamage(position, normal);
			}
			else
			{
				Damager.Damage(target, position, normal);
			}
		}
	}
}
