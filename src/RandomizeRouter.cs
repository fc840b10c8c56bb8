/*
 * Registers with the router collection on its own game object. On request it builds a fresh random
 * route from its patrol points.
 */
using Apex.Steering.Props;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class RandomizeRouter : MonoBehaviour, IRouter
    {
        public PatrolRoute ApexRoute;
        int Index;

        private void Awake()
        {
            var watcher = gameObject.GetComponentAs<IRouterCollection>();
            watcher.Add(this);
        }

        void Start()
        {
            if (ApexRoute == null || ApexRoute.patrolPoints.Length < 2)
            {
                // Fails at startup when there are fewer than two patrol points.
                throw new UnityException("A route with at least two points is required.");
            }
            Index = 0;
        }

        public IRoute CreateRoute()
        {
            var route = new RandomizeRoute();
            // Positions are read at call time, so moving a patrol point affects only routes
            // created afterwards.
            for (int i = 0; i < ApexRoute.patrolPoints.Length; i++)
            {
                var p = ApexRoute.patrolPoints[i].transform.position;
                route.AddPoint(p);
            }
            return route;
        }
    }
}
