// Stand-in for the DaikonForge tween library (DFTween): a plain replacement so the game's tweens run here.
using System.Collections.Generic;
using UnityEngine;

namespace DaikonForge.Tween
{
	public delegate void TweenCallback(TweenBase sender);

	public delegate void TweenAssignmentCallback<T>(T currentValue);

	/// <summary>Maps the tween's progress (0..1) to the eased progress.</summary>
	public delegate float TweenEasingCallback(float time);

	public enum TweenState
	{
		Stopped,
		/// <summary>Play was called and the delay is still running.</summary>
		Started,
		Playing
	}

	public enum TweenLoopType
	{
		None,
		Loop,
		Pingpong
	}

	/// <summary>
	/// The part shared by value tweens and waits: timing, state and completion. Playing tweens are
	/// advanced once a frame by TweenManager.
	/// </summary>
	public abstract class TweenBase
	{
		const float Epsilon = 0.00001f;

		/// <summary>Called once when the tween reaches its end (never for looping tweens).</summary>
		public TweenCallback TweenCompleted;

		/// <summary>When set, the tween goes back to its pool after it completes.</summary>
		public bool AutoCleanup { get; set; }

		/// <summary>When set, the tween runs on Time.unscaledDeltaTime instead of Time.deltaTime.</summary>
		public bool IsTimeScaleIndependent { get; set; }

		public float Duration { get; set; }

		public float Delay { get; set; }

		public TweenLoopType LoopType { get; set; }

		public TweenState State { get; private set; }

		internal bool InPool;

		float Elapsed;
		float DelayLeft;
		bool Reversed;

		protected TweenBase()
		{
			ResetBase();
		}

		public TweenBase Play()
		{
			State = TweenState.Stopped;
			TweenManager.Add(this);
			if (!Begin())
				return this;

			Elapsed = 0f;
			Reversed = false;
			DelayLeft = Delay;
			if (DelayLeft > 0f) {
				State = TweenState.Started;
			} else {
				State = TweenState.Playing;
				Apply(0f);
			}
			return this;
		}

		public TweenBase Stop()
		{
			State = TweenState.Stopped;
			return this;
		}

		public TweenBase OnCompleted(TweenCallback callback)
		{
			TweenCompleted = callback;
			return this;
		}

		public TweenBase SetIsTimeScaleIndependent(bool isTimeScaleIndependent)
		{
			IsTimeScaleIndependent = isTimeScaleIndependent;
			return this;
		}

		/// <summary>Stops the tween, clears it and puts it back into its pool.</summary>
		public abstract void Release();

		/// <summary>Called by Play; reads the values to run between. False means "do not play".</summary>
		protected virtual bool Begin()
		{
			return true;
		}

		/// <summary>False when the engine object the tween works on has been destroyed.</summary>
		protected virtual bool IsTargetAlive()
		{
			return true;
		}

		/// <summary>Writes the value for the given (not yet eased) progress 0..1.</summary>
		protected abstract void Apply(float progress);

		protected void ResetBase()
		{
			TweenCompleted = null;
			AutoCleanup = false;
			IsTimeScaleIndependent = false;
			Duration = 1f;
			Delay = 0f;
			LoopType = TweenLoopType.None;
			State = TweenState.Stopped;
			Elapsed = 0f;
			DelayLeft = 0f;
			Reversed = false;
		}

		/// <summary>One frame of the tween; called by TweenManager.</summary>
		internal void Advance()
		{
			if (State == TweenState.Stopped)
				return;

			if (!IsTargetAlive()) {
				State = TweenState.Stopped;
				return;
			}

			var deltaTime = IsTimeScaleIndependent ? Time.unscaledDeltaTime : Time.deltaTime;

			if (State == TweenState.Started) {
				DelayLeft -= deltaTime;
				if (DelayLeft > 0f)
					return;
				deltaTime = -DelayLeft;
				State = TweenState.Playing;
			}

			Elapsed += deltaTime;
			if (Elapsed + Epsilon < Duration) {
				ApplyDirected(Elapsed / Duration);
				return;
			}

			if (LoopType == TweenLoopType.None) {
				ApplyDirected(1f);
				State = TweenState.Stopped;
				if (TweenCompleted != null)
					TweenCompleted(this);
				// The callback may have played the tween again; only a finished tween is cleaned up.
				if (AutoCleanup && State == TweenState.Stopped)
					Release();
				return;
			}

			if (Duration <= 0f) {
				ApplyDirected(1f);
				return;
			}

			while (Elapsed + Epsilon >= Duration) {
				Elapsed -= Duration;
				if (LoopType == TweenLoopType.Pingpong)
					Reversed = !Reversed;
			}
			if (Elapsed < 0f)
				Elapsed = 0f;
			ApplyDirected(Elapsed / Duration);
		}

		void ApplyDirected(float progress)
		{
			Apply(Reversed ? 1f - progress : progress);
		}
	}

	/// <summary>
	/// Interpolates a float, Vector2, Vector3 or Color from StartValue to EndValue over Duration,
	/// eased by Easing. The value goes to the OnExecute callback and, for tweens made by the
	/// extension methods, to the engine object's position, scale, rotation or property.
	/// </summary>
	public class Tween<T> : TweenBase
	{
		static readonly Stack<Tween<T>> Pool = new Stack<Tween<T>>();
		static readonly System.Func<T, T, float, T> Lerp = MakeLerp();

		T startValue;
		bool hasStartValue;

		TweenAssignmentCallback<T> execute;

		bool isBound;
		UnityEngine.Object target;
		System.Func<T> getValue;
		System.Action<T> setValue;

		T from;
		T to;

		public Tween()
		{
			Easing = TweenEasingFunctions.Linear;
		}

		/// <summary>When never set, Play starts from the target's current value (or default(T) for a plain tween).</summary>
		public T StartValue
		{
			get { return startValue; }
			set
			{
				startValue = value;
				hasStartValue = true;
			}
		}

		public T EndValue { get; set; }

		public TweenEasingCallback Easing { get; set; }

		public static Tween<T> Obtain()
		{
			if (Pool.Count > 0) {
				var tween = Pool.Pop();
				tween.InPool = false;
				return tween;
			}
			return new Tween<T>();
		}

		public override void Release()
		{
			if (InPool)
				return;
			ResetBase();
			startValue = default(T);
			hasStartValue = false;
			EndValue = default(T);
			Easing = TweenEasingFunctions.Linear;
			execute = null;
			isBound = false;
			target = null;
			getValue = null;
			setValue = null;
			from = default(T);
			to = default(T);
			InPool = true;
			Pool.Push(this);
		}

		public Tween<T> SetStartValue(T value)
		{
			StartValue = value;
			return this;
		}

		public Tween<T> SetEndValue(T value)
		{
			EndValue = value;
			return this;
		}

		public Tween<T> SetDuration(float duration)
		{
			Duration = duration;
			return this;
		}

		public Tween<T> SetDelay(float delay)
		{
			Delay = delay;
			return this;
		}

		public Tween<T> SetEasing(TweenEasingCallback easing)
		{
			Easing = easing;
			return this;
		}

		public Tween<T> SetAutoCleanup(bool autoCleanup)
		{
			AutoCleanup = autoCleanup;
			return this;
		}

		public Tween<T> SetTimeScaleIndependent(bool isTimeScaleIndependent)
		{
			IsTimeScaleIndependent = isTimeScaleIndependent;
			return this;
		}

		public new Tween<T> SetIsTimeScaleIndependent(bool isTimeScaleIndependent)
		{
			IsTimeScaleIndependent = isTimeScaleIndependent;
			return this;
		}

		/// <summary>Sets the callback that receives the current value each frame (replaces an earlier one).</summary>
		public Tween<T> OnExecute(TweenAssignmentCallback<T> callback)
		{
			execute = callback;
			return this;
		}

		/// <summary>Sets the completion callback (replaces an earlier one).</summary>
		public new Tween<T> OnCompleted(TweenCallback callback)
		{
			TweenCompleted = callback;
			return this;
		}

		public new Tween<T> Play()
		{
			base.Play();
			return this;
		}

		public new Tween<T> Stop()
		{
			base.Stop();
			return this;
		}

		/// <summary>Ties the tween to an engine object's value; used by the extension methods.</summary>
		internal Tween<T> Bind(UnityEngine.Object boundTarget, System.Func<T> getter, System.Action<T> setter)
		{
			isBound = true;
			target = boundTarget;
			getValue = getter;
			setValue = setter;
			return this;
		}

		protected override bool Begin()
		{
			if (Lerp == null)
				throw new System.NotSupportedException("Tween<" + typeof(T).Name + "> can not interpolate this type");
			if (!IsTargetAlive())
				return false;
			if (hasStartValue)
				from = startValue;
			else if (getValue != null)
				from = getValue();
			else
				from = startValue;
			to = EndValue;
			return true;
		}

		protected override bool IsTargetAlive()
		{
			return !isBound || target != null;
		}

		protected override void Apply(float progress)
		{
			var eased = Easing != null ? Easing(progress) : progress;
			var value = Lerp(from, to, eased);
			if (setValue != null)
				setValue(value);
			if (execute != null)
				execute(value);
		}

		/// <summary>Unclamped per-type lerp, so easings that overshoot (EaseOutBack, Spring) do so.</summary>
		static System.Func<T, T, float, T> MakeLerp()
		{
			object lerp = null;
			if (typeof(T) == typeof(float)) {
				lerp = new System.Func<float, float, float, float>((a, b, t) => a + (b - a) * t);
			} else if (typeof(T) == typeof(Vector2)) {
				lerp = new System.Func<Vector2, Vector2, float, Vector2>((a, b, t) =>
					new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t));
			} else if (typeof(T) == typeof(Vector3)) {
				lerp = new System.Func<Vector3, Vector3, float, Vector3>((a, b, t) =>
					new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t));
			} else if (typeof(T) == typeof(Color)) {
				lerp = new System.Func<Color, Color, float, Color>((a, b, t) =>
					new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
			}
			return (System.Func<T, T, float, T>)lerp;
		}
	}

	/// <summary>A tween with no value: it completes after Duration.</summary>
	public class TweenWait : TweenBase
	{
		static readonly Stack<TweenWait> Pool = new Stack<TweenWait>();

		public TweenWait(float duration)
		{
			Duration = duration;
		}

		public static TweenWait Obtain(float duration)
		{
			if (Pool.Count > 0) {
				var wait = Pool.Pop();
				wait.InPool = false;
				wait.Duration = duration;
				return wait;
			}
			return new TweenWait(duration);
		}

		public override void Release()
		{
			if (InPool)
				return;
			ResetBase();
			InPool = true;
			Pool.Push(this);
		}

		protected override void Apply(float progress)
		{
		}
	}
}
