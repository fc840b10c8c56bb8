using System;
using System.Collections.Generic;


namespace Evtebex.Async {
	/// <summary>
	/// A promise that its owner settles with Resolve or Reject. It settles once; later calls of
	/// Resolve or Reject are ignored. Callbacks run in the order they were added, and a callback
	/// added after the promise settled runs at once. A cancelled promise never settles.
	/// </summary>
	public class Deferred : IPromise {
		private List<Action> Callbacks = new List<Action>();
		private bool IsResolved;
		private bool IsCancelled;

		protected bool IsSettled { get; private set; }

		public IPromise Resolve() {
			Settle(true);
			return this;
		}

		public IPromise Reject() {
			Settle(false);
			return this;
		}

		public IPromise Promise() {
			return this;
		}

		public IPromise Done(Action callback) {
			AddCallback(() => {
				if (IsResolved) {
					callback();
				}
			});
			return this;
		}

		public IPromise Fail(Action callback) {
			AddCallback(() => {
				if (!IsResolved) {
					callback();
				}
			});
			return this;
		}

		public IPromise Always(Action callback) {
			AddCallback(callback);
			return this;
		}

		/// <summary>
		/// Once this promise resolves, calls next and settles as the promise it returns settles.
		/// If this promise is rejected, next is not called and the result is rejected.
		/// </summary>
		public IPromise Then(Func<IPromise> next) {
			var deferred = new Deferred();

			Done(() => {
				next()
					.Done(() => deferred.Resolve())
					.Fail(() => deferred.Reject());
			});
			Fail(() => deferred.Reject());

			return deferred.Promise();
		}

		/// <summary>
		/// The disposer is disposed when this promise settles, either way.
		/// </summary>
		public IPromise AddDisposer(IDisposer disposer) {
			Always(disposer.Dispose);
			return this;
		}

		/// <summary>
		/// Settles with the first of the promises to settle: resolved if it resolved, rejected if
		/// it was rejected. The others are cancelled before it settles.
		/// </summary>
		public static IPromise Race(params IPromise[] promises) {
			var deferred = new Deferred();

			foreach (var promise in promises) {
				promise
					.Always(() => CancelAll(promises))
					.Done(() => deferred.Resolve())
					.Fail(() => deferred.Reject());
			}

			return deferred.Promise();
		}

		/// <summary>
		/// Resolves when every promise has resolved and is rejected as soon as one is rejected.
		/// With no promises it resolves at once.
		/// </summary>
		public static IPromise All(params IPromise[] promises) {
			var deferred = new Deferred();
			var pending = promises.Length;

			if (pending == 0) {
				deferred.Resolve();
			}

			foreach (var promise in promises) {
				promise
					.Done(() => {
						pending--;
						if (pending == 0) {
							deferred.Resolve();
						}
					})
					.Fail(() => deferred.Reject());
			}

			return deferred.Promise();
		}

		/// <summary>
		/// Each promise not yet settled drops its callbacks and ignores later callbacks, Resolve and
		/// Reject.
		/// </summary>
		private static void CancelAll(IPromise[] promises) {
			foreach (var promise in promises) {
				var deferred = promise as Deferred;
				if (deferred != null && !deferred.IsSettled) {
					deferred.IsCancelled = true;
					deferred.Callbacks.Clear();
				}
			}
		}

		protected void Settle(bool resolved) {
			if (IsSettled || IsCancelled) {
				return;
			}

			IsSettled = true;
			IsResolved = resolved;

			// Callbacks added while these run see the settled state and run at once.
			var callbacks = Callbacks;
			Callbacks = null;
			foreach (var callback in callbacks) {
				callback();
			}
		}

		private void AddCallback(Action callback) {
			if (IsCancelled) {
				return;
			}
			if (IsSettled) {
				callback();
			}
			else {
				Callbacks.Add(callback);
			}
		}
	}
}
