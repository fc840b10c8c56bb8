/*
 * Spawns waves in a set order: Sequence lists indices into Waves. Each step spawns one wave, then
 * schedules the next on WaveTimer after that wave's Delay. All units of a wave take routes from
 * one router picked at random, each starting at the next free spawn point. Stop, called on disable
 * or by the spawner mediator's stop event, cancels the pending timer.
 */
using System.Collections.Generic;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class WaveSpawner : MonoBehaviour, ISpawner, IRouterCollection
    {
        public List<Wave> Waves;
        public List<int> Sequence;
        public List<Transform> SpawnPoints;

        private UpdateTimer WaveTimer;
        
        /// <summary>
        /// Stop does not reset this, so a later StartSequence resumes at the next wave in the
        /// sequence.
        /// </summary>
        private int CurrentSequenceIndex;
        private int CurrentSpawnPointIndex;
        private IResourceManager ResourceManager;
        private IList<IRouter> Routers = new ZeroList<IRouter>();

        private void Awake()
        {
            WaveTimer = new UpdateTimer(gameObject);
            ResourceManager = CompositionRoot.GetResourceManager();
            ISpawnerMediator spawnerMediator = CompositionRoot.GetSpawnerMediator();
            spawnerMediator.SpawnerStop += Stop;
        }

        private void OnDisable()
        {
            Stop();
        }

        public void StartSequence()
        {
            SpawnBySequence();
        }

        public void Stop()
        {
            WaveTimer.SetNOOP();
        }

        private void SpawnBySequence()
        {
            if (CurrentSequenceIndex >= Sequence.Count) {
                return;
            }

            int index = Sequence[CurrentSequenceIndex];
            SpawnWave(index);

            CurrentSequenceIndex++; 

            // Example: Sequence [0, 2] with Waves[0].Delay = 5 spawns wave 0 now and wave 2 five
            // seconds later. No timer is set after the last entry.
            float delay = Waves[index].Delay;
            if (CurrentSequenceIndex < Sequence.Count) {
                WaveTimer.SetOnce(delay, SpawnBySequence);
            }
        }

        public void SpawnWave(int waveIndex)
        {
            CurrentSpawnPointIndex = 0;
            Wave wave = Waves[waveIndex];
            // Integer Random.Range excludes the maximum, so r lies in 0..Count-1.
            int r = Random.Range(0, Routers.Count);
            IRouter router = Routers[r];
            for (int packIndex = 0; packIndex < wave.Packs.Count; packIndex++) {
                Pack pack = wave.Packs[packIndex];
                int packLength = pack.Count;
                for (int unitIndex = 0; unitIndex < packLength; unitIndex++) {
                    SpawnUnit(pack.Unit, router);
                }
            }
        }

        private IUnit SpawnUnit(Units unitType, IRouter router)
        {
            // Spawn points are not reused within a wave. With 3 points, a pack of 5 spawns only 3
            // units, and each later call returns null.
            if (CurrentSpawnPointIndex == SpawnPoints.Count) {
                return null;
            }

            GameObject unitGO = ResourceManager.GetFromPool<Units>(unitType);
            IUnit unit = unitGO.GetComponentAs<IUnit>();
            Transform sp = SpawnPoints[CurrentSpawnPointIndex];
            IRoute route = router.CreateRoute();
            CurrentSpawnPointIndex++;
            unitGO.transform.position = sp.position;
            unit.AggressiveMove(route);

            return unit;
        }

        public void Add(IRouter router)
        {
            Routers.Add(router);
        }
    }
}
