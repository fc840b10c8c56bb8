/*
 * Slides a box in from a height and back out, returning promises resolved when each move ends.
 * Show records the box's current position as its resting place and springs it there from (0,
 * TopPosition, 0). Hide moves it back up, deactivates it and restores the resting position, so the
 * next Show starts from there. A Show during an unfinished Hide stops that tween first.
 */
using UnityEngine;
using Evtebex.Utils;
using DaikonForge.Tween;
using Evtebex.UI;
using Evtebex.Async;
using UnityEngine.UI;


namespace Evtebex.UI {
	public class TopDownSpringMessageBox : MonoBehaviour, IClickHandler, ITweenComponent {
		public float TweenTime;
		public float TopPosition;

		public void Reset() {
			Button.onClick.RemoveAllListeners();
		}
		
		public IPromise Show() {
			var deferred = new Deferred();
			var start = new Vector3(0f, TopPosition, 0f);
			Reset();

			// An interrupted hide leaves the box partway up, so it is put back at the recorded
			// rest before that position is read again below.
			if (hideTween != null) {
				hideTween.Stop();
				hideTween = null;
				transform.position = StartPosition;
			}

			gameObject.SetActive(true);
			StartPosition = transform.position;
			transform.TweenMoveFrom(start, true).SetDuration(TweenTime)
				.SetEasing(TweenEasingFunctions.Spring)
				.OnCompleted(t => {
					deferred.Resolve();
				}).Play();

			return deferred.Promise();
		}

		public IPromise Hide() {
			var deferred = new Deferred();
			var end = new Vector3(0f, TopPosition, 0f);
			hideTween = transform.TweenMoveTo(end, true).SetDuration(TweenTime).OnCompleted(t => {
				DeactivateAndResolve(deferred);
			});
			hideTween.Play();

			return deferred.Promise();
		}


		public IPromise WaitForClick() {
			var deferred = new Deferred();
			
			// Clearing first leaves only this wait's listener attached.
			Button.onClick.RemoveAllListeners();
			Button.onClick.AddListener(() => {
				deferred.Resolve();
			});

			return deferred.Promise();
		}

		private Button FButton;

		private Button Button {
			get {
				if (FButton == null) {
					FButton = GetComponent<Button>();
				}
				return FButton;
			}
		}

		private Vector3 StartPosition;

		private Tween<Vector3> hideTween;

		private void DeactivateAndResolve(Deferred deferred) {
			gameObject.SetActive(false);
			transform.position = StartPosition;
			deferred.Resolve();
		}
	}
}
