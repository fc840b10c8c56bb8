using DaikonForge.Tween;
using Evtebex.Async;
using UnityEngine;

namespace Mars.UI
{
	/// <summary>
	/// Two black bars for cutscenes: the top one slides down from above the screen and the bottom
	/// one up from below it, in 0.5 s, time-scale independent. Each bar's place in the prefab is
	/// where it is shown; it starts hidden, one bar height outside the screen.
	/// </summary>
	public class LetterboxWidget : MonoBehaviour, IWidget
	{
		private const float MoveTime = 0.5f;

		public RectTransform TopBar;
		public RectTransform BottomBar;

		private Vector2 TopShown;
		private Vector2 BottomShown;
		private Tween<float> Tween = new Tween<float>();
		/// <summary>
		/// 0 is hidden and 1 shown; a new move starts from where the last one stopped.
		/// </summary>
		private float Progress;

		void Awake()
		{
			TopShown = TopBar.anchoredPosition;
			BottomShown = BottomBar.anchoredPosition;
			Apply(0);
		}

		public IPromise Show()
		{
			return MoveTo(1);
		}

		public IPromise Hide()
		{
			return MoveTo(0);
		}

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}

		/// <summary>
		/// A move stopped by a newer one leaves its promise pending.
		/// </summary>
		private IPromise MoveTo(float progress)
		{
			var deferred = new Deferred();
			Tween.Stop();
			Tween = new Tween<float>()
				.SetTimeScaleIndependent(true)
				.SetStartValue(Progress)
				.SetEndValue(progress)
				.SetDuration(MoveTime)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute(Apply)
				.OnCompleted(tween => deferred.Resolve());
			Tween.Play();
			return deferred.Promise();
		}

		private void Apply(float progress)
		{
			Progress = progress;
			TopBar.anchoredPosition = TopShown + new Vector2(0, (1 - progress) * TopBar.rect.height);
			BottomBar.anchoredPosition = BottomShown - new Vector2(0, (1 - progress) * BottomBar.rect.height);
		}
	}
}
