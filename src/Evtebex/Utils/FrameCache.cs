using System;
using UnityEngine;


namespace Evtebex.Utils {
	/// <summary>
	/// Computes its value at most once per frame (Time.frameCount) and returns the stored value
	/// for the rest of that frame.
	/// </summary>
	public class FrameCache<T> {
		private readonly Func<T> Getter;
		private T CachedValue;
		private int Frame = -1;

		public FrameCache(Func<T> getter) {
			Getter = getter;
		}

		public T Value {
			get {
				var frame = Time.frameCount;
				if (frame != Frame) {
					CachedValue = Getter();
					Frame = frame;
				}
				return CachedValue;
			}
		}
	}
}
