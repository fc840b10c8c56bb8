/*
 * Forwards each watcher command to every added watcher, in the order they were added; with none
 * added the commands do nothing. Rotation is always identity and does not reflect any child
 * watcher.
 */
using System.Collections.Generic;
using Evtebex.Collections;
using UnityEngine;

namespace Mars.Watcher
{
    public class CompositeWatcher : IWatcher
    {
        /// <summary>
        /// Add is the only way this list is filled, and nothing is ever removed.
        /// </summary>
        private IList<IWatcher> Watchers = new ZeroList<IWatcher>();

        public void Add(IWatcher watcher)
        {
            Watchers.Add(watcher);
        }

        public void Watch(IUnit target)
        {
            foreach (IWatcher watcher in Watchers) {
                watcher.Watch(target);
            }
        }

        public void WatchToPosition(Vector3 position)
        {
            foreach (IWatcher watcher in Watchers) {
                watcher.WatchToPosition(position);
            }
        }

        public void WatchInDirection(Vector3 direction)
        {
            foreach (IWatcher watcher in Watchers) {
                watcher.WatchInDirection(direction);
            }
        }

        public void Stop()
        {
            foreach (IWatcher watcher in Watchers) {
                watcher.Stop();
            }
        }

        public Quaternion Rotation { get { return Quaternion.identity; } }
    }
}
