using System;
using System.Collections.Generic;


namespace Evtebex.Async {
	/// <summary>
	/// A promise that its owner settles with Resolve or Reject. It settles once; later calls of
	/// Resolve or Reject are ignored. Callbacks run in the order they were added, and a callback
	/// added after the promise settled runs at once.
	/// </summary>
	public class Deferred : IPromise {
		private List<Action> Callbacks = new List<Action>();
		private bool IsResolved;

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
		/// it was rejected.
		/// </summary>
		public static IPromise Race(params IPromise[] promises) {
			var deferred = new Deferred();

			foreach (var promise in promises) {
				promise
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

		protected void Settle(bool resolved) {
			if (IsSettled) {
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
			if (IsSettled) {
				callback();
			}
			else {
				Callbacks.Add(callback);
			}
		}
	}
}
