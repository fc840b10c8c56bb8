/*
 * Declares building registration with two events: one carrying a list of Vector3 points while
 * building is in progress, one on completion.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mars
{
    public interface IEngineers
    {
        event System.Action<List<Vector3>> BuildingInProgress;
        event System.Action ConstructionCompleted;

        void AddBuilding(IBuilding building);
    }
}
