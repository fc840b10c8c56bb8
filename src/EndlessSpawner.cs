using UnityEngine;
using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;

namespace Mars
{
	/// <summary>
	/// Spawns the waves listed in SpawnSequence, one unit every SpawnInterval, with a new wave
	/// every WaveInterval. When the sequence ends it starts over, so the waves never run out.
	/// Subclasses decide where each unit goes in Spawn; here it stands at its spawn point.
	/// </summary>
	public class EndlessSpawner : MonoBehaviour, ISpawner
	{
		public float WaveInterval = 60;
		public float SpawnInterval = 1.5f;
		public List<Wave> Waves = new List<Wave>();
		public List<int> SpawnSequence = new List<int>();
		public List<Transform> SpawnPointList = new ZeroList<Transform>();

		protected int SpawnPointIndex;
		protected IResourceManager ResourceManager;

		UpdateTimer WaveTimer;
		UpdateTimer SpawnTimer;
		int SequenceIndex;
		int UnitIndex;
		Deferred WaveSpawned = new Deferred();
		bool WaveEnded;

		protected virtual void Awake()
		{
			ResourceManager = CompositionRoot.GetResourceManager();
			WaveTimer = new UpdateTimer(gameObject);
			SpawnTimer = new UpdateTimer(gameObject);
			CompositionRoot.GetSpawnerMediator().SpawnerStop += Stop;
		}

		/// <summary>
		/// Disabling stops both timers, as a SpawnerStop from the mediator does.
		/// </summary>
		protected virtual void OnDisable()
		{
			Stop();
		}

		public void StartSequence()
		{
			SpawnWave();
			WaveTimer.SetRegular(WaveInterval, SpawnWave);
		}

		public void Stop()
		{
			SpawnTimer.SetNOOP();
			WaveTimer.SetNOOP();
		}

		/// <summary>
		/// Spawns the next wave of SpawnSequence; after the last entry the first comes again.
		/// </summary>
		public void SpawnWave()
		{
			if (SpawnSequence.Count == 0)
			{
				return;
			}

			SpawnWave(SpawnSequence[SequenceIndex % SpawnSequence.Count]);
			SequenceIndex++;
		}

		/// <summary>
		/// A wave started before the last one is done replaces it: the units left of that one are
		/// not spawned, and its waiters wait for the new one.
		/// </summary>
		public virtual void SpawnWave(int wave)
		{
			UnitIndex = 0;
			if (WaveEnded)
			{
				WaveSpawned = new Deferred();
				WaveEnded = false;
			}
			var currentWave = Waves[wave];
			SpawnTimer.SetRegular(SpawnInterval, () => SpawnNextUnit(currentWave));
		}

		/// <summary>
		/// Resolves when the last unit of the current wave has been spawned; before the first wave
		/// it waits for that one.
		/// </summary>
		public IPromise WaitForWaveSpawned()
		{
			return WaveSpawned.Promise();
		}

		void SpawnNextUnit(Wave wave)
		{
			// Maps the flat UnitIndex onto packs, as Spawner does.
			var unitIndex = UnitIndex;
			for (int i = 0; i < wave.Packs.Count; i++)
			{
				if (unitIndex < wave.Packs[i].Count)
				{
					Spawn(wave.Packs[i].Unit);
					UnitIndex++;
					if (UnitIndex == wave.GetUnitCount())
					{
						EndWave();
					}
					return;
				}

				unitIndex -= wave.Packs[i].Count;
			}

			// A wave without units.
			EndWave();
		}

		void EndWave()
		{
			SpawnTimer.SetNOOP();
			WaveEnded = true;
			WaveSpawned.Resolve();
		}

		/// <summary>
		/// Spawn points are used in round-robin order; an empty list makes the modulo throw.
		/// </summary>
		protected virtual IUnit Spawn(Units unitType)
		{
			var go = ResourceManager.GetFromPool<Units>(unitType);
			var unit = go.GetComponentAs<IUnit>();

			var spawnPointIndex = SpawnPointIndex % SpawnPointList.Count;
			go.transform.position = SpawnPointList[spawnPointIndex].transform.position;
			go.transform.rotation = transform.rotation;

			SpawnPointIndex++;

			return unit;
		}
	}
}
