/*
 * An IWatcher whose commands all do nothing and whose Rotation is always identity, usable wherever
 * a watcher is required.
 */
using UnityEngine;

namespace Mars
{
    public class WatcherMockup : IWatcher
    {
        public void Stop()
        {
        }

        public void WatchToPosition(Vector3 position)
        {
        }

        public void Watch(IUnit target)
        {
        }

        public void WatchInDirection(Vector3 direction)
        {
        }

        public Quaternion Rotation { get { return Quaternion.identity; } }
    }
}
