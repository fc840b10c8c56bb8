/*
 * Shows and hides an object by scaling it between zero and one over TweenTime, each call returning
 * a promise resolved when the tween finishes. Hide keeps its tween so a later Show can stop it,
 * and a completed hide deactivates the object.
 */
using UnityEngine;
using Evtebex.Utils;
using DaikonForge.Tween;
using Evtebex.UI;
using Evtebex.Async;
using UnityEngine.UI;


namespace Evtebex.UI {
	public class TweenScalable : MonoBehaviour, ITweenComponent {
		public float TweenTime;

		private Tween<Vector3> hideTween;

		public virtual IPromise Show() {
			var deferred = new Deferred();

			// Without this, the hide and show tweens would both drive the scale at once.
			if (hideTween != null) {
				hideTween.Stop();
				hideTween = null;
			}

			gameObject.SetActive(true);
			transform.TweenScale().SetStartValue(Vector3.zero).SetEndValue(Vector3.one).SetDuration(TweenTime).OnCompleted(t => {
				deferred.Resolve();
			}).Play();

			return deferred.Promise();
		}

		public virtual IPromise Hide() {
			var deferred = new Deferred();

			hideTween = transform.TweenScale().SetStartValue(Vector3.one).SetEndValue(Vector3.zero).SetDuration(TweenTime).OnCompleted(t => {
				DeactivateAndResolve(deferred);
			});
			hideTween.Play();

			return deferred.Promise();
		}

		private void DeactivateAndResolve(Deferred deferred) {
			gameObject.SetActive(false);
			deferred.Resolve();
		}
	}
}
