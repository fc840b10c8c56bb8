using System;


namespace Evtebex.Async {
	/// <summary>
	/// A Deferred that resolves with a value. The value is passed to every Done(Action&lt;T&gt;)
	/// callback; the first Resolve sets it and later calls are ignored.
	/// </summary>
	public class Deferred<T> : Deferred, IPromise<T> {
		private T Value;

		public IPromise<T> Resolve(T value) {
			if (!IsSettled) {
				Value = value;
			}
			Settle(true);
			return this;
		}

		public new IPromise<T> Promise() {
			return this;
		}

		public IPromise<T> Done(Action<T> callback) {
			Done(() => callback(Value));
			return this;
		}
	}
}
