using System.Collections.Generic;
using Evtebex.Collections;
using UnityEngine;

namespace Mars
{
    /// <summary>
    /// An area of the scene that sends on the aliens reaching it: each living unit of the tracked
    /// types that comes within Radius gets a route from one of the routers on this object, picked
    /// at random, and moves along it aggressively. A unit is routed once while it lives; taken
    /// from the pool again, it may be routed again.
    /// </summary>
    public abstract class BaseAlienRouter : MonoBehaviour, IRouterCollection
    {
        public float Radius = 5f;

        protected abstract IList<Units> TrackedUnits { get; }

        private IList<IRouter> Routers = new ZeroList<IRouter>();
        private IList<IUnit> Routed = new ZeroList<IUnit>();
        private IUnitRepository UnitRepository;

        protected virtual void Awake()
        {
            UnitRepository = CompositionRoot.GetUnitRepository();
            UnitRepository.UnitRemoved += unit => Routed.Remove(unit);
        }

        public void Add(IRouter router)
        {
            Routers.Add(router);
        }

        private void Update()
        {
            // Without routers there is nowhere to send anyone.
            if (Routers.Count == 0)
            {
                return;
            }

            var units = UnitRepository.FindAll(TrackedUnits);
            for (int i = 0; i < units.Count; i++)
            {
                var unit = units[i];
                if (!Routed.Contains(unit) && !unit.IsNullOrNotAlive() &&
                    Measure.IsReachable(unit.GroundPosition, transform.position, Radius * Radius))
                {
                    var router = Routers[Random.Range(0, Routers.Count)];
                    Routed.Add(unit);
                    unit.AggressiveMove(router.CreateRoute());
                }
            }
        }
    }
}
