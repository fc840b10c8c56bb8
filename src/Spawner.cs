/*
 * Spawns units wave by wave. StartSequence spawns the first wave of SpawnSequence and then one
 * more every WaveInterval seconds, and each wave releases one unit every SpawnInterval seconds.
 * Each unit heads for the first waypoint and, after ChangeWayTime seconds, gets a UnitStuckRouter
 * that sends it to the second. Units spawned here are counted as they leave the unit repository,
 * and WaitForAllDead resolves once that count reaches the total planned by SpawnSequence.
 */
using UnityEngine;
using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;

namespace Mars
{
	public class Spawner : MonoBehaviour, ISpawner
	{
		const float CheckForDeadInterval = 1f;

		public float ChangeWayTime = 10.0f;
		public float WaveInterval = 60;
		public float SpawnInterval = 1.5f;
		public List<Wave> Waves = new List<Wave>();
		public List<int> SpawnSequence = new List<int>();
		public List<Transform> SpawnPointList = new ZeroList<Transform>();
		public List<Transform> WayPointList = new ZeroList<Transform>();
		UpdateTimer WaveTimer;
		UpdateTimer SpawnTimer;
		UpdateTimer CheckForDeadTimer;
		IList<IRouter> Routers = new ZeroList<IRouter>();
		IList<IUnit> AliveUnits = new ZeroList<IUnit>();
		int ToBeSpawnedCount;
		int SpawnedAndDeadCount;
		int UnitIndex;
		int SpawnPointIndex;
		int CurrentWaveIndex;

		ITimers GameTimers;
		IUnitRepository UnitRepository;
		IResourceManager ResourceManager;
		Deferred AllDeadDeferred;
		
		void Awake()
		{
			GameTimers = CompositionRoot.GetTimers();
			UnitRepository = CompositionRoot.GetUnitRepository();
			ResourceManager = CompositionRoot.GetResourceManager();
			var spawnerMediator = CompositionRoot.GetSpawnerMediator();

			WaveTimer = new UpdateTimer(gameObject);
			SpawnTimer = new UpdateTimer(gameObject);
			CheckForDeadTimer = new UpdateTimer(gameObject);
			UnitRepository.UnitRemoved += RemovedFromRepository;

			// Sums the wave of every SpawnSequence entry. All-dead therefore resolves only when the removed
			// count equals that total.
			for (int i = 0; i < SpawnSequence.Count; i++)
			{
				ToBeSpawnedCount += Waves[SpawnSequence[i]].GetUnitCount();
			}

			// Stop also runs when the spawner mediator raises SpawnerStop.
			spawnerMediator.SpawnerStop += Stop;
		}

		void OnDisable()
		{
			Stop();
		}

		void RemovedFromRepository(IUnit unit)
		{
			// Only units spawned here are counted; removals of other units from the repository are
			// ignored.
			if (AliveUnits.Contains(unit))
			{
				AliveUnits.Remove(unit);
				SpawnedAndDeadCount++;
			}
			// Checked on every removal, so a pending WaitForAllDead resolves as soon as the last
			// planned unit leaves; the deferred is then cleared so it resolves once.
			if (SpawnedAndDeadCount == ToBeSpawnedCount && AllDeadDeferred != null)
			{
				AllDeadDeferred.Resolve();
				AllDeadDeferred = null;
				CheckForDeadTimer.SetNOOP();
			}
		}
		
		public void StartSequence()
		{
			SpawnNextWave();
			WaveTimer.SetRegular(WaveInterval, SpawnNextWave);
		}

		public void Stop()
		{
			SpawnTimer.SetNOOP();
			WaveTimer.SetNOOP();
		}

		public void SpawnWave(int wave)
		{
			// UnitIndex restarts at zero for the new wave.
			UnitIndex = 0;
			var currentWave = Waves[wave];
			SpawnTimer.SetRegular(SpawnInterval, () => SpawnNextUnit(currentWave));
		}

		public IPromise WaitForAllDead()
		{
			AllDeadDeferred = new Deferred();
			var ret = AllDeadDeferred.Promise();
			// If every planned unit has already left, the promise is resolved immediately.
			if (SpawnedAndDeadCount == ToBeSpawnedCount)
			{
				AllDeadDeferred.Resolve();
				AllDeadDeferred = null;
			}
			return ret;
		}
		
		public void Add(IRouter router)
		{
			Routers.Add(router);
		}

		void SpawnNextWave()
		{
			// Returns without spawning once every entry of SpawnSequence has been used.
			if (SpawnSequence.Count == 0 || CurrentWaveIndex == SpawnSequence.Count)
			{
				return;
			}
			
			var waveIndex = SpawnSequence[CurrentWaveIndex];
			SpawnWave(waveIndex);
			CurrentWaveIndex++;
		}

		void SpawnNextUnit(Wave wave)
		{
			var unitIndex = UnitIndex;
			// UnitIndex is mapped onto the packs in order. With packs of 3 and 2 units, index 4
			// passes the first pack (4 - 3 = 1) and spawns from the second pack. Index 5 falls
			// past every pack, so the wave ends, UnitIndex resets and the spawn timer stops.
			for (int i = 0; i < wave.Packs.Count; i++)
			{
				if (unitIndex < wave.Packs[i].Count)
				{
					var unit = Spawn(wave.Packs[i].Unit);
					AliveUnits.Add(unit);
					UnitIndex++;
					return;
				}

				unitIndex -= wave.Packs[i].Count;
			}
			
			UnitIndex = 0;
			SpawnTimer.SetNOOP();
		}
		
		IUnit Spawn(Units unitType)
		{
			var go = ResourceManager.GetFromPool<Units>(unitType);
			var unit = go.GetComponentAs<IUnit>();
			
			// Spawn points are used round-robin across all waves; an empty list throws
			// DivideByZeroException, and WayPointList needs at least two entries.
			var spawnPointIndex = SpawnPointIndex % SpawnPointList.Count;
			var position = SpawnPointList[spawnPointIndex].transform.position;
			go.transform.position = position;
			unit.AggressiveMove(WayPointList[0].position);
			// After ChangeWayTime seconds a UnitStuckRouter is added to the spawned object and
			// moves it to the second waypoint.
			GameTimers.Wait(ChangeWayTime)
				.Done(() =>
				{
					var router = go.AddComponent<UnitStuckRouter>();
					router.Move(WayPointList[1].position);
				});
			
			SpawnPointIndex++;

			return unit;
		}
		
		void OnDrawGizmos()
		{
			Gizmos.color = Color.cyan;
			Gizmos.DrawSphere(transform.position, 1);
			foreach (var spawnPoint in SpawnPointList)
			{
				Gizmos.DrawWireSphere(spawnPoint.position, 0.5f);
			}
			
			Gizmos.color = Color.white;
			foreach (var wayPoint in WayPointList)
			{
				Gizmos.DrawWireSphere(wayPoint.position, 0.5f);
			}
		}
	}
}
