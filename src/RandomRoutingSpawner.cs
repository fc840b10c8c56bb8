/*
 * Spawns endless waves in which every unit of a wave follows a route from one randomly picked
 * router. Routers register themselves through Add.
 */
using System.Collections.Generic;
using Mars.GameProperties;
using Evtebex.Collections;
using Evtebex.Utils;

namespace Mars
{
    public class RandomRoutingSpawner : EndlessSpawner, IRouterCollection
    {
        private IList<IRouter> Routers = new ZeroList<IRouter>();
        private IRouter CurrentRouter;

        public override void SpawnWave(int wave)
        {
            // The router is picked before the base spawns the wave, so all of the wave's units
            // share it while each gets its own route.
            CurrentRouter = GetRandomRouter();
            base.SpawnWave(wave);
        }

        protected override IUnit Spawn(Units unitType)
        {
            var unitObject = ResourceManager.GetFromPool<Units>(unitType);
            var unit = unitObject.GetComponentAs<IUnit>();
            // Cycles through spawn points: with three points the fifth spawn, index 4, lands on
            // point 1.
            int spawnPointIndex = SpawnPointIndex % SpawnPointList.Count;
            var pos = SpawnPointList[spawnPointIndex].transform.position;
            unitObject.transform.position = pos;
            unitObject.transform.rotation = transform.rotation;
            var route = CurrentRouter.CreateRoute();
            unit.AggressiveMove(route);
            SpawnPointIndex++;
            return unit;
        }

        public void Add(IRouter router)
        {
            Routers.Add(router);
        }

        private IRouter GetRandomRouter()
        {
            // Needs at least one registered router.
            int index = UnityEngine.Random.Range(0, Routers.Count);
            var result = Routers[index];
            return result;
        }
    }
}
