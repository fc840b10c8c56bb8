// Stand-in for the DaikonForge tween library (DFTween): the easing functions the game names.
using System;

namespace DaikonForge.Tween
{
	public enum EasingType
	{
		Linear,
		QuadEaseIn,
		QuadEaseOut,
		QuadEaseInOut,
		SineEaseIn,
		SineEaseInOut,
		ExpoEaseIn,
		ExpoEaseOut,
		ExpoEaseInOut,
		CircEaseOut,
		BackEaseOut,
		Spring
	}

	/// <summary>
	/// Each function maps the progress t (0..1) to the eased progress, 0 at t = 0 and 1 at t = 1.
	/// EaseOutBack and Spring overshoot 1 on the way.
	/// </summary>
	public static class TweenEasingFunctions
	{
		public static TweenEasingCallback GetFunction(EasingType easingType)
		{
			switch (easingType) {
				case EasingType.QuadEaseIn: return EaseInQuad;
				case EasingType.QuadEaseOut: return EaseOutQuad;
				case EasingType.QuadEaseInOut: return EaseInOutQuad;
				case EasingType.SineEaseIn: return EaseInSine;
				case EasingType.SineEaseInOut: return EaseInOutSine;
				case EasingType.ExpoEaseIn: return EaseInExpo;
				case EasingType.ExpoEaseOut: return EaseOutExpo;
				case EasingType.ExpoEaseInOut: return EaseInOutExpo;
				case EasingType.CircEaseOut: return EaseOutCirc;
				case EasingType.BackEaseOut: return EaseOutBack;
				case EasingType.Spring: return Spring;
				default: return Linear;
			}
		}

		public static float Linear(float t)
		{
			return t;
		}

		public static float EaseInQuad(float t)
		{
			return t * t;
		}

		public static float EaseOutQuad(float t)
		{
			return -t * (t - 2f);
		}

		public static float EaseInOutQuad(float t)
		{
			if (t < 0.5f)
				return 2f * t * t;
			return -2f * t * t + 4f * t - 1f;
		}

		public static float EaseInSine(float t)
		{
			return 1f - MathF.Cos(t * MathF.PI * 0.5f);
		}

		public static float EaseInOutSine(float t)
		{
			return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
		}

		public static float EaseInExpo(float t)
		{
			if (t <= 0f)
				return 0f;
			return MathF.Pow(2f, 10f * (t - 1f));
		}

		public static float EaseOutExpo(float t)
		{
			if (t >= 1f)
				return 1f;
			return 1f - MathF.Pow(2f, -10f * t);
		}

		public static float EaseInOutExpo(float t)
		{
			if (t <= 0f)
				return 0f;
			if (t >= 1f)
				return 1f;
			if (t < 0.5f)
				return 0.5f * MathF.Pow(2f, 20f * t - 10f);
			return 1f - 0.5f * MathF.Pow(2f, -20f * t + 10f);
		}

		public static float EaseOutCirc(float t)
		{
			t -= 1f;
			return MathF.Sqrt(MathF.Max(0f, 1f - t * t));
		}

		public static float EaseOutBack(float t)
		{
			const float s = 1.70158f;
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		}

		/// <summary>Overshoots and settles like a spring: a damped sine on top of the linear progress.</summary>
		public static float Spring(float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return (MathF.Sin(t * MathF.PI * (0.2f + 2.5f * t * t * t)) * MathF.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		}
	}
}
