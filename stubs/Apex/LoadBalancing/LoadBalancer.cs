// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.LoadBalancing
{
	/// <summary>
	/// The shared load balancers.
	/// </summary>
	public static class LoadBalancer
	{
		private static readonly LoadBalancedQueue _defaultBalancer = new LoadBalancedQueue();

		public static LoadBalancedQueue defaultBalancer
		{
			get { return _defaultBalancer; }
		}
	}

	/// <summary>
	/// Runs its items on the frame loop, each when its interval has passed. The frames come from a
	/// hidden object kept across level loads; it is made on the first Add and made again after it
	/// has been destroyed, and then the items of the destroyed one are dropped.
	/// </summary>
	public class LoadBalancedQueue
	{
		private sealed class Entry
		{
			public ILoadBalanced item;
			public float interval;
			public float lastRun;
			public float nextRun;
		}

		private readonly List<Entry> _entries = new List<Entry>();
		private LoadBalancerRunner _runner;
		private bool _hadRunner;

		/// <summary>
		/// Adds an item that runs every interval seconds (once, for an item that does not repeat).
		/// With delayFirstUpdate its first run waits one interval; otherwise it runs on the next update.
		/// </summary>
		public void Add(ILoadBalanced item, float interval, bool delayFirstUpdate)
		{
			EnsureRunner();

			var now = Time.time;
			_entries.Add(new Entry
			{
				item = item,
				interval = interval,
				lastRun = now,
				nextRun = delayFirstUpdate ? now + interval : now
			});
		}

		internal void Update()
		{
			var now = Time.time;

			// Items may add items while they run; those wait for the next update.
			var current = _entries.ToArray();
			for (int i = 0; i < current.Length; i++)
			{
				var entry = current[i];
				if (entry.nextRun > now || !_entries.Contains(entry))
				{
					continue;
				}

				var next = entry.item.ExecuteUpdate(now - entry.lastRun, entry.interval);
				entry.lastRun = now;

				if (entry.item.repeat)
				{
					entry.nextRun = now + (next.HasValue ? next.Value : entry.interval);
				}
				else
				{
					_entries.Remove(entry);
				}
			}
		}

		private void EnsureRunner()
		{
			if (_runner != null)
			{
				return;
			}

			if (_hadRunner)
			{
				// The runner went with a reset of the scene; its pending items go too.
				_entries.Clear();
			}

			var runnerObject = new GameObject("Apex LoadBalancer");
			Object.DontDestroyOnLoad(runnerObject);
			_runner = runnerObject.AddComponent<LoadBalancerRunner>();
			_runner.queue = this;
			_hadRunner = true;
		}
	}

	/// <summary>
	/// The hidden component that updates a queue once a frame.
	/// </summary>
	internal class LoadBalancerRunner : MonoBehaviour
	{
		internal LoadBalancedQueue queue;

		private void Update()
		{
			if (queue != null)
			{
				queue.Update();
			}
		}
	}
}
