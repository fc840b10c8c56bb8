/*
 * Shows character dialog by fading rather than typing. Show and ShowAtLetterbox set the full texts
 * and fade the whole canvas group in, differing only in window height, and Hide fades it out and
 * deactivates it. NextMessage fades the message text out and back in with new text, while
 * NextCharacter fades message, name and avatar together. All fades share two reusable tweens, one
 * for the canvas group and one for the inner elements, and TakeOver resolves the promise of any
 * fade that a newer fade cuts short. No click is awaited: WaitForClick resolves at once and Reset
 * does nothing.
 */
using Mars;
using UnityEngine;
using UnityEngine.UI;
using Evtebex.Async;
using DaikonForge.Tween;

namespace Mars.UI {
	public class CharacterDialogWidgetPC : MonoBehaviour, ICharacterDialogBox {
		/// <summary>
		/// Every fade, in or out, takes 0.25 s.
		/// </summary>
		const float AppearDuration = 0.25f;
		/// <summary>
		/// Anchored y of the window: 25 for Show, 230 for ShowAtLetterbox.
		/// </summary>
		const float DefaultVerticalPosition = 25.0f;
		const float LeterboxedVerticalPosition = 230.0f;

		public Text CharacterTextView;
		public Text MessageTextView;
		public Image AvatarImage;
		public RectTransform WindowTransform;

		CanvasGroup CanvasGroup;
		ILocalization Localization;
		MessageKeeper MessageKeeper;
		Tween<float> DialogAlphaTween;
		Tween<float> MessageAlphaTween;
		/// <summary>
		/// Promise of the fade currently assigned to each tween; TakeOver resolves the previous one
		/// when a new fade starts.
		/// </summary>
		Deferred DialogAlphaPromise;
		Deferred MessageAlphaPromise;

		void Awake() {
			CanvasGroup = GetComponent<CanvasGroup>();
			Localization = CompositionRoot.GetLocalization();
			MessageKeeper = CompositionRoot.GetMessageKeeper();
			
			// The two tweens are created once and reused. Each method stops one, replaces its
			// callbacks and replays it, so a newer animation replaces an older one on the same
			// tween and resolves the older one's promise.
			DialogAlphaTween = new Tween<float>();
			DialogAlphaTween.SetIsTimeScaleIndependent(true);
			DialogAlphaTween.SetDuration(AppearDuration);

			MessageAlphaTween = new Tween<float>();
			MessageAlphaTween.SetIsTimeScaleIndependent(true);
			MessageAlphaTween.SetDuration(AppearDuration);
			
			// The widget starts invisible although active; only a Show fades it in.
			CanvasGroup.alpha = 0f;
		}

		/// <summary>
		/// Same as Show apart from the higher window position.
		/// </summary>
		public IPromise ShowAtLetterbox(Sprite avatar, string characterKey, string textKey) {
			SetVerticalPosition(LeterboxedVerticalPosition);

			Deferred promise = new Deferred();

			string text = Localization[textKey];
			string character = Localization[characterKey];

			MessageKeeper.Add(character, text);

			gameObject.SetActive(true);
			AvatarImage.sprite = avatar;
			MessageTextView.text = text;
			CharacterTextView.text = character;

			DialogAlphaTween.Stop();
			DialogAlphaTween
				.SetStartValue(0)
				.SetEndValue(1)
				.OnExecute((float alpha) => {
				CanvasGroup.alpha = alpha;
			});
			DialogAlphaTween.OnCompleted((TweenBase tween) => {
				promise.Resolve();
			});
			DialogAlphaTween.Play();
			TakeOver(ref DialogAlphaPromise, promise);

			return promise;
		}

		/// <summary>
		/// Sets the full message at once and fades the canvas group from 0 to 1; the promise
		/// resolves when the fade completes or when a later Show, ShowAtLetterbox or Hide takes
		/// over the tween.
		/// </summary>
		public IPromise Show(Sprite avatar, string characterKey, string textKey) {
			SetVerticalPosition(DefaultVerticalPosition);

			Deferred promise = new Deferred();
			
			string text = Localization[textKey];
			string character = Localization[characterKey];

			MessageKeeper.Add(character, text);

			gameObject.SetActive(true);
			AvatarImage.sprite = avatar;
			MessageTextView.text = text;
			CharacterTextView.text = character;

			DialogAlphaTween.Stop();
			DialogAlphaTween
				.SetStartValue(0)
				.SetEndValue(1)
				.OnExecute((float alpha) => {
				CanvasGroup.alpha = alpha;
			});
			DialogAlphaTween.OnCompleted((TweenBase tween) => {
				promise.Resolve();
			});
			DialogAlphaTween.Play();
			TakeOver(ref DialogAlphaPromise, promise);
			
			return promise;
		}

		/// <summary>
		/// Fades from 1 to 0 and then deactivates; if another dialog fade takes over first, this
		/// promise resolves but the object stays active.
		/// </summary>
		public IPromise Hide() {
			Deferred promise = new Deferred();

			DialogAlphaTween.Stop();
			DialogAlphaTween
				.SetStartValue(1)
				.SetEndValue(0)
				.OnExecute((float alpha) => {
				CanvasGroup.alpha = alpha;
			});
			DialogAlphaTween.OnCompleted((TweenBase tween) => {
				gameObject.SetActive(false);
				promise.Resolve();
			});
			DialogAlphaTween.Play();
			TakeOver(ref DialogAlphaPromise, promise);

			return promise;
		}

		/// <summary>
		/// Hides and reshows message, name and avatar only through MessageAlphaTween; the canvas
		/// group itself stays visible.
		/// </summary>
		public IPromise NextCharacter(Sprite avatar, string characterKey, string textKey) {
			string text = Localization[textKey];
			string character = Localization[characterKey];

			MessageKeeper.Add(character, text);

			return HideAvatarAndMessage()
				.Then(() => ShowAvatarAndMessage(avatar, character, text));
		}

		public IPromise NextMessage(string textKey) {
			string text = Localization[textKey];

			// Logs under whatever name the label shows, so Show or NextCharacter must come first.
			MessageKeeper.Add(CharacterTextView.text, text);

			return HideMessage()
				.Then(() => ShowMessage(text));
		}

		public void Reset() {
		}

		/// <summary>
		/// Resolves at once, so flows that wait for a click move on without input on this widget.
		/// </summary>
		public IPromise WaitForClick() {
			Deferred promise = new Deferred();
			return promise.Resolve();
		}

		/// <summary>
		/// The new deferred is stored before the old one is resolved, so any continuation that runs
		/// during Resolve and starts another fade takes over from the new deferred rather than from
		/// the one already resolved.
		/// </summary>
		static void TakeOver(ref Deferred current, Deferred next) {
			var replaced = current;
			current = next;
			if (replaced != null) {
				replaced.Resolve();
			}
		}

		void SetVerticalPosition(float positionY) {
			Vector2 pos = WindowTransform.anchoredPosition;
			pos.y = positionY;
			WindowTransform.anchoredPosition = pos;
		}

		/// <summary>
		/// Starts from alpha 1 rather than the text's current alpha, and changes only the alpha of
		/// the message text's colour.
		/// </summary>
		IPromise HideMessage() {
			Deferred promise = new Deferred();

			MessageAlphaTween.Stop();
			MessageAlphaTween
				.SetStartValue(1)
				.SetEndValue(0)
				.OnExecute((float alpha) => {
				Color color = MessageTextView.color;
				color.a = alpha;
				MessageTextView.color = color;
			});
			MessageAlphaTween.OnCompleted((TweenBase tween) => {
				promise.Resolve();
			});
			MessageAlphaTween.Play();
			TakeOver(ref MessageAlphaPromise, promise);

			return promise;
		}

		IPromise ShowMessage(string messageText) {
			Deferred promise = new Deferred();

			MessageTextView.text = messageText;

			MessageAlphaTween.Stop();
			MessageAlphaTween
				.SetStartValue(0)
				.SetEndValue(1)
				.OnExecute((float alpha) => {
				Color color = MessageTextView.color;
				color.a = alpha;
				MessageTextView.color = color;
			});
			MessageAlphaTween.OnCompleted((TweenBase tween) => {
				promise.Resolve();
			});
			MessageAlphaTween.Play();
			TakeOver(ref MessageAlphaPromise, promise);

			return promise;
		}

		/// <summary>
		/// Same fade as HideMessage, but also applied to the name label and the avatar image,
		/// keeping their RGB and changing only alpha.
		/// </summary>
		IPromise HideAvatarAndMessage() {
			Deferred deferred = new Deferred();

			MessageAlphaTween.Stop();
			MessageAlphaTween
				.SetStartValue(1)
				.SetEndValue(0)
				.OnExecute((float alpha) => {
				Color color = MessageTextView.color;
				color.a = alpha;
				MessageTextView.color = color;

				Color characterColor = CharacterTextView.color;
				characterColor.a = alpha;
				CharacterTextView.color = characterColor;

				Color avatarColor = AvatarImage.color;
				avatarColor.a = alpha;
				AvatarImage.color = avatarColor;
			});
			MessageAlphaTween.OnCompleted((TweenBase tween) => {
				deferred.Resolve();
			});
			MessageAlphaTween.Play();
			TakeOver(ref MessageAlphaPromise, deferred);

			return deferred.Promise();
		}

		/// <summary>
		/// The new sprite and texts are set while everything is still at alpha 0, so they appear
		/// only as the fade-in runs.
		/// </summary>
		IPromise ShowAvatarAndMessage(Sprite avatar, string characterText, string messageText) {
			Deferred deferred = new Deferred();

			AvatarImage.sprite = avatar;
			MessageTextView.text = messageText;
			CharacterTextView.text = characterText;
			
			MessageAlphaTween.Stop();
			MessageAlphaTween
				.SetStartValue(0)
				.SetEndValue(1)
				.OnExecute((float alpha) => {
				Color color = MessageTextView.color;
				color.a = alpha;
				MessageTextView.color = color;

				Color characterColor = CharacterTextView.color;
				characterColor.a = alpha;
				CharacterTextView.color = characterColor;

				Color avatarColor = AvatarImage.color;
				avatarColor.a = alpha;
				AvatarImage.color = avatarColor;
			});
			MessageAlphaTween.OnCompleted((TweenBase tween) => {
				deferred.Resolve();
			});
			MessageAlphaTween.Play();
			TakeOver(ref MessageAlphaPromise, deferred);

			return deferred.Promise();
		}
	}
}
