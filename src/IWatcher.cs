/*
 * Declares a watcher exposing a rotation that faces a unit, a position or a direction, or stops.
 */
using UnityEngine;

namespace Mars
{
    public interface IWatcher
    {
        Quaternion Rotation { get; }

        void Watch(IUnit target);

        void WatchToPosition(Vector3 position);

        void WatchInDirection(Vector3 direction);

        void Stop();
    }
}
