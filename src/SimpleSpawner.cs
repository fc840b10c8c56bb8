/*
 * Spawns a pooled unit at the next spawn point in round-robin order, rotated to the spawner's
 * facing.
 */
using UnityEngine;
using Evtebex.Utils;
using DaikonForge.Tween;

namespace Mars
{
	public class SimpleSpawner : EndlessSpawner
	{
		protected override IUnit Spawn(Units unitType)
		{
			var go = ResourceManager.GetFromPool<Units>(unitType);
			var unit = go.GetComponentAs<IUnit>();

			var spawnPointIndex = SpawnPointIndex % SpawnPointList.Count;
			var position = SpawnPointList[spawnPointIndex].transform.position;
			go.transform.position = position;
			go.transform.rotation = transform.rotation;
			// Sends the unit three units ahead along the spawner's forward axis so it moves off
			// the spawn point.
			unit.Move(unit.GroundPosition + transform.forward * 3);
			
			SpawnPointIndex++;
			
			return unit;
		}
	}
}
