using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Evtebex.Async;


namespace Evtebex.Utils {
	/// <summary>
	/// Resolves waits on the frame loop, counting scaled game time (Time.time), so waits stand
	/// still while the game is paused or the object is inactive.
	/// </summary>
	public class Timers : MonoBehaviour, ITimers {
		private List<KeyValuePair<float, Deferred>> Waiting = new List<KeyValuePair<float, Deferred>>();

		public IPromise Wait(float seconds) {
			var deferred = new Deferred();
			Waiting.Add(new KeyValuePair<float, Deferred>(Time.time + seconds, deferred));
			return deferred.Promise();
		}

		private void Update() {
			var now = Time.time;
			// Taken out of the list before resolving, so callbacks may start new waits. Waits that
			// end in the same frame resolve in the order of their end times.
			var ended = Waiting.Where(wait => wait.Key <= now).OrderBy(wait => wait.Key).ToList();
			if (ended.Count == 0) {
				return;
			}
			Waiting.RemoveAll(wait => wait.Key <= now);

			foreach (var wait in ended) {
				wait.Value.Resolve();
			}
		}
	}
}
