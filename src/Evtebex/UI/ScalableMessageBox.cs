/*
 * Adds click waiting to the scale-in/scale-out box. Each Show clears old button listeners before
 * scaling in, and WaitForClick returns a promise resolved by the next click.
 */
using UnityEngine;
using Evtebex.Utils;
using Evtebex.Async;
using UnityEngine.UI;


namespace Evtebex.UI {
	public class ScalableMessageBox : TweenScalable, IClickHandler, ITweenComponent {

		public void Reset() {
			Button.onClick.RemoveAllListeners();
		}

		public override IPromise Show() {
			Reset();
			return base.Show();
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

		public virtual IPromise WaitForClick() {
			var deferred = new Deferred();

			// One-shot: the first click removes every listener, this one included, and then
			// resolves.
			Button.onClick.AddListener(() => {
				Button.onClick.RemoveAllListeners();
				deferred.Resolve();
			});

			return deferred.Promise();
		}
	}
}
