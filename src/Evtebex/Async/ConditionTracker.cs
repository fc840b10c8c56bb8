using System;
using System.Collections.Generic;


namespace Evtebex.Async {
	/// <summary>
	/// Holds conditions and the promises waiting on them. CheckAll evaluates every condition and
	/// resolves, once, the promise of each one that holds; a resolved condition is dropped.
	/// </summary>
	public class ConditionTracker {
		private List<KeyValuePair<Func<bool>, Deferred>> Tracked = new List<KeyValuePair<Func<bool>, Deferred>>();

		public IPromise Track(Func<bool> condition) {
			var deferred = new Deferred();
			Tracked.Add(new KeyValuePair<Func<bool>, Deferred>(condition, deferred));
			return deferred.Promise();
		}

		public void CheckAll() {
			// Taken out of the list before resolving, so callbacks may track new conditions; those
			// are checked on the next call.
			var met = Tracked.FindAll(item => item.Key());
			if (met.Count == 0) {
				return;
			}
			Tracked.RemoveAll(met.Contains);

			foreach (var item in met) {
				item.Value.Resolve();
			}
		}
	}
}
