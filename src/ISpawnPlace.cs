/*
 * Declares a spawn place giving a point now, or a promise of one prepared over a duration for a
 * given space size.
 */
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
    public interface ISpawnPlace
    {
        Vector3 GetPoint();

        IPromise<Vector3> PreparePoint(float duration, float spaceSize);
    }
}
