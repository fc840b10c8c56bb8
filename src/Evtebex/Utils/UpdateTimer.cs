using System;
using UnityEngine;


namespace Evtebex.Utils {
	/// <summary>
	/// A timer on a GameObject's frame loop: it runs its action once after a delay (SetOnce) or
	/// every interval (SetRegular) until SetNOOP clears it. Setting it again replaces what it did
	/// before. Time is the object's scaled delta time, so it stands still while the object is
	/// inactive.
	/// </summary>
	public class UpdateTimer {
		private Action Callback;
		private float Interval;
		private float Remaining;
		private int SetFrame;

		public TimerType Type { get; private set; }

		public UpdateTimer(GameObject gameObject) {
			Type = TimerType.NOOP;
			gameObject.AddMissingComponent<UpdateTimerComponent>().Add(this);
		}

		public void SetOnce(float delay, Action callback) {
			Set(TimerType.Once, delay, callback);
		}

		public void SetRegular(float interval, Action callback) {
			Set(TimerType.Regular, interval, callback);
		}

		public void SetNOOP() {
			Type = TimerType.NOOP;
			Callback = null;
		}

		internal void Tick(float deltaTime) {
			// The frame in which the timer was set does not count towards its delay.
			if (Type == TimerType.NOOP || SetFrame == Time.frameCount) {
				return;
			}

			Remaining -= deltaTime;
			if (Remaining > 0) {
				return;
			}

			// The state is updated before the call, so the action may set the timer again.
			var callback = Callback;
			if (Type == TimerType.Once) {
				SetNOOP();
			}
			else {
				Remaining += Interval;
			}
			callback();
		}

		private void Set(TimerType type, float time, Action callback) {
			Type = type;
			Interval = time;
			Remaining = time;
			Callback = callback;
			SetFrame = Time.frameCount;
		}
	}
}
