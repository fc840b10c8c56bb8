using UnityEngine;

namespace Mars.Tests
{
	/// <summary>
	/// Units from the project's prefabs, taken from the pool as the game's spawners and factories
	/// take them.
	/// </summary>
	internal static class UnitPrefabs
	{
		public static T Spawn<T>(Units unitType, Vector3 position) where T : Component
		{
			var unit = CompositionRoot.GetResourceManager().GetFromPool<Units, T>(unitType);
			unit.transform.position = position;
			return unit;
		}
	}
}
