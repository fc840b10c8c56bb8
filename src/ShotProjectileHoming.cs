/*
 * On each HasFired from the unit's weapon, takes a pooled projectile matching the unit type and
 * launches it from this object's transform at the weapon's current target. A missing or dead
 * target fires nothing.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars
{
	public class ShotProjectileHoming : MonoBehaviour
	{
		IUnit Unit;
		IUnit Target;

		Weapons.IWeaponObsolete Weapon;
		Weapons.IWeapon Attacker;
		IResourceManager ResourceManager;
		
		void Awake()
		{
			ResourceManager = CompositionRoot.GetResourceManager();
			
			Unit = gameObject.GetComponentAs<IUnit>();
			Attacker = gameObject.GetComponentAs<Weapons.IWeapon>();
			Weapon = gameObject.GetComponentAs<Weapons.IWeaponObsolete>();
			// Unsubscribed in OnDestroy, so the weapon keeps no handler pointing at a destroyed
			// object.
			Weapon.HasFired += OnShot;
		}
		
		void OnDestroy()
		{
			Weapon.HasFired -= OnShot;
		}
		
		void OnShot()
		{
			Target = Attacker.Target;
			if (Target == null || Target.IsDead())
			{
				return;
			}
			
			var projectiles = BulletMapper.GetBullet(Unit.UnitType);
			var bullet = ResourceManager.GetFromPool<Projectiles>(projectiles);
			var projectile = bullet.GetComponentAs<IProjectile>();
			projectile.Shot(Unit, Target, transform);
		}
	}
}
