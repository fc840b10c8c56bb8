/*
 * Contract for a positioned obstacle whose hull can be refreshed, which can be toggled on or off,
 * and which takes optional timed or repeating updates.
 */
using Apex.Common;
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.WorldGeometry
{
    public interface IDynamicObstacle : IPositioned
    {
        void RefreshHull();

        AttributeMask exceptionsMask { get; }

        void ActivateUpdates(float? interval, bool repeat);

        void Toggle(bool active);
    }
}
