/*
 * Fades one objective row's text in and out through its CanvasGroup alpha and slides the row to
 * new local positions. Each animation returns a promise that resolves when its tween completes,
 * and ObjectivesWidget drives these calls.
 */
using DaikonForge.Tween;
using Evtebex.Async;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	public class ObjectiveItem : MonoBehaviour
	{
		public Text TextWidget;

		Tween<float> AlphaTween = new Tween<float>();
		Tween<Vector3> PositionTween = new Tween<Vector3>();
		CanvasGroup CanvasGroup;
		
		void Awake()
		{
			CanvasGroup = GetComponent<CanvasGroup>();
			// Replaces the field's initial tween with one bound to this transform, which is why
			// TweenToPosition sets no OnExecute of its own.
			PositionTween = transform.TweenPosition(true);
			// Both tweens ignore Time.timeScale, so rows still animate when the time scale is
			// zero.
			AlphaTween.SetIsTimeScaleIndependent(true);
			PositionTween.SetIsTimeScaleIndependent(true);
		}

		public IPromise Show(string text, float duration)
		{
			var deferred = new Deferred();

			TextWidget.text = text;

			// Stopping first lets a new fade take over from a running one. The fade always starts
			// from 0, not from the current alpha.
			AlphaTween.Stop();
			AlphaTween
				.SetDuration(duration)
				.SetStartValue(0)
				.SetEndValue(1)
				.OnExecute(value => CanvasGroup.alpha = value)
				.OnCompleted(tween => deferred.Resolve())
				.Play();

			return deferred;
		}

		public void SetText(string text)
		{
			TextWidget.text = text;
		}

		public IPromise Hide(float duration)
		{
			var deferred = new Deferred();

			AlphaTween.Stop();
			AlphaTween
				.SetDuration(duration)
				.SetStartValue(1)
				.SetEndValue(0)
				.OnExecute(value => CanvasGroup.alpha = value)
				.OnCompleted(tween => deferred.Resolve())
				.Play();

			return deferred;
		}

		public IPromise TweenToPosition(Vector3 targetLocalPosition, float duration)
		{
			var deferred = new Deferred();

			PositionTween.Stop();
			PositionTween
				.SetDuration(duration)
				.SetStartValue(transform.localPosition)
				.SetEndValue(targetLocalPosition)
				.OnCompleted(tween => deferred.Resolve());
			PositionTween.Play();

			return deferred;
		}
	}
}
