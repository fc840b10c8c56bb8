/*
 * Declares unit production by type, with events for start, cancel, float progress and the produced
 * unit, and a write-only spawn place.
 */
using System;
using UnityEngine;

namespace Mars
{
    public interface IUnitFactory
    {
        event Action ProductionStarted;

        event Action ProductionCanceled;

        event Action<float> ProductionProgressUpdated;

        event Action<IUnit> UnitProduced;

        Vector3 GroundPosition { get; }

        ISpawnPlace SpawnPlace { set; }

        void Produce(Units unitType);
    }
}
