using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// A finger on a UI panel that slides along Positions (panel points) and repeats: it rests at
	/// the first point for RepeatDelay, then slides through the points in SlideDuration, each
	/// stretch taking an equal share of it. The slide runs on unscaled time, so it also plays
	/// while the game is paused.
	/// </summary>
	public class TutorialFingerSlide2D : MonoBehaviour
	{
		public event Action SlideStarted = delegate{};
		public event Action SlideEnded = delegate{};
		public event Action<Vector2> SlideMoved = delegate{};

		public List<Vector2> Positions = new List<Vector2>();
		public float SlideDuration = 1f;
		public float RepeatDelay = 1f;

		float Elapsed;
		bool IsSliding;

		void OnEnable()
		{
			Elapsed = 0f;
			IsSliding = false;
		}

		void Update()
		{
			// A single point leaves nothing to slide along.
			if (Positions.Count < 2)
			{
				return;
			}

			Elapsed += Time.unscaledDeltaTime;

			if (!IsSliding)
			{
				transform.localPosition = Positions[0];
				if (Elapsed < RepeatDelay)
				{
					return;
				}
				Elapsed -= RepeatDelay;
				IsSliding = true;
				SlideStarted();
			}

			var progress = Mathf.Clamp01(Elapsed / SlideDuration);
			var position = PositionAt(progress);
			transform.localPosition = position;
			SlideMoved(position);

			if (progress >= 1f)
			{
				IsSliding = false;
				Elapsed = 0f;
				SlideEnded();
			}
		}

		/// <summary>
		/// With three points, progress 0.75 is halfway along the second stretch.
		/// </summary>
		Vector2 PositionAt(float progress)
		{
			var stretches = Positions.Count - 1;
			var scaled = progress * stretches;
			var index = Mathf.Min((int)scaled, stretches - 1);
			return Vector2.Lerp(Positions[index], Positions[index + 1], scaled - index);
		}
	}
}
