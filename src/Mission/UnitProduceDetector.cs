/*
 * Each frame, compares the repository's count of one unit type with the target given to
 * WaitForProduced. When the target is met, the promise is resolved and this detector's game object
 * is destroyed.
 */
using Evtebex.Async;
using UnityEngine;

namespace Mars.Mission
{
    public class UnitProduceDetector : MonoBehaviour
    {
        int Count;
        Units UnitType;
        IUnitFactory UnitFactory;
        IUnitRepository UnitRepository;

        Deferred UnitProduced = new Deferred();

        void Awake()
        {
            UnitRepository = CompositionRoot.GetUnitRepository();
        }

        void Update()
        {
            int current = UnitRepository.CountOf(UnitType);
            // The comparison uses >=, so units that already exist count. With a target of 3 and 3
            // present, the promise resolves on the next frame.
            if (current >= Count)
            {
                UnitProduced.Resolve();
                Destroy(gameObject);
            }
        }

        public IPromise WaitForProduced(Units unitType, int count)
        {
            Count = count;
            UnitType = unitType;

            return UnitProduced.Promise();
        }
    }
}
