using UnityEngine;

namespace Mars.Tests
{
	/// <summary>
	/// The game's prefabs carry their stats as inspector values; the blank prefab of a unit gets
	/// them here, before the pool makes instances of it.
	/// </summary>
	internal static class UnitPrefabs
	{
		public static T Prefab<T>(Units unitType) where T : Component
		{
			return Resources.Load<GameObject>("Units/" + unitType).GetComponent<T>();
		}

		public static void GiveMarineStats(float health, float damage)
		{
			var marine = Prefab<Marine>(Units.Marine);
			marine.MaxHealth.Value = health;
			marine.MaxSpeed.Value = 3;
			marine.AggroRadius.Value = 12;
			marine.AttackRadius.Value = 10;
			marine.Damage.Value = damage;
			marine.AttackFrequency.Value = 2;
		}

		public static void GiveHunterStats(float damage)
		{
			var hunter = Prefab<Hunter>(Units.Hunter);
			hunter.MaxHealth.Value = 30;
			hunter.MaxSpeed.Value = 3;
			hunter.AggroRadius.Value = 12;
			hunter.AttackRadius.Value = 8;
			hunter.Damage.Value = damage;
			hunter.AttackFrequency.Value = 1;
			hunter.BulletSpeed.Value = 20;
		}

		public static T Spawn<T>(Units unitType, Vector3 position) where T : Component
		{
			var unit = CompositionRoot.GetResourceManager().GetFromPool<Units, T>(unitType);
			unit.transform.position = position;
			return unit;
		}
	}
}
