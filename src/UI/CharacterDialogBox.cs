/*
 * Plays a character dialog as a chain of promises: Show activates the box, then scales and fades
 * it in, widens it and types the localized message one character at a time. Hide clears the text,
 * narrows the box and fades it out before deactivating it. NextCharacter and NextMessage change
 * the text in a box that is already open, and NextCharacter also spins and cross-fades between two
 * avatar images. Show, NextCharacter and NextMessage each log their line to the shared
 * MessageKeeper first. A click during typing completes the text, and WaitForClick replaces that
 * listener with one that resolves its own promise.
 */
using Mars;
using UnityEngine;
using UnityEngine.UI;
using Evtebex.Async;
using DaikonForge.Tween;

namespace Mars.UI {
	public class CharacterDialogBox : MonoBehaviour, ICharacterDialogBox, Evtebex.UI.IClickHandler {
		/// <summary>
		/// Used by both the show and the hide scale and fade tweens; ShowDialog resolves only after
		/// 1.5 × this, 0.45 s, so it waits 0.15 s after those tweens end.
		/// </summary>
		const float ShowDuration = 0.3f;
		const float ExpandDuration = 0.5f;
		const float PauseBeforeExpand = 0.15f;
		const float AvatarChangeDuration = 0.6f;
		const float CircleDuration = 2.0f;
		const float WriteCharDuration = 0.01f;

		/// <summary>
		/// Where HideDialog and ShrinkDialog leave the box: scale 0.8 and width 640. The next
		/// ShowDialog still starts its scale from 0.7, while ExpandDialog widens from whatever
		/// width is current.
		/// </summary>
		const float HideWindowScale = 0.8f;
		const float HideWindowWidth = 640;
		const float ShowWindowWidth = 1900f;
		const float ShowTitlePositionY = -150f;
		const float AvatarRotation = 120.0f;

		public Button Button;
		public RectTransform DialogRect;
		public RectTransform TitleRect;
		public CanvasGroup MainGroup;
		public CanvasGroup MessageGroup;
		public Text MessageTextView;
		public Text CharacterTextView;
		public RectTransform CircleRect;
		public Image AvatarImage1;
		public Image AvatarImage2;
	
		Sprite CurrentAvatar;

		string CurrentText;
		AudioManager AudioManager;
		MessageKeeper MessageKeeper;

		/// <summary>
		/// Pending wait between two typed characters, kept so that EndMessageAnimation can stop the
		/// chain.
		/// </summary>
		TweenBase WriteNextCharTween;
		ILocalization Localization;
		/// <summary>
		/// Index of the next character of CurrentText that WriteNextChar will append; only
		/// EndMessageAnimation sets it back to 0, so a message must end there before the next one
		/// can type from its start.
		/// </summary>
		int CurrentCharIndex;
		/// <summary>
		/// Promise of the message being typed; EndMessageAnimation resolves it whether typing
		/// finished or a click cut it short.
		/// </summary>
		Deferred WriteCharDeferred;

		void Awake() {
			AudioManager = CompositionRoot.GetAudioManager();
			Localization = CompositionRoot.GetLocalization();
			MessageKeeper = CompositionRoot.GetMessageKeeper();
		}

		void Start() {
			Init();
		}

		public IPromise ShowAtLetterbox(Sprite avatar, string characterKey, string textKey) {
			return Show(avatar, characterKey, textKey);
		}

		/// <summary>
		/// Both keys are looked up before anything animates, so the logged and displayed strings
		/// are the localized ones; the returned promise resolves once the whole message is on
		/// screen, typed out or skipped by a click.
		/// </summary>
		public IPromise Show(Sprite avatar, string characterKey, string textKey) {
			string text = Localization[textKey];
			string character = Localization[characterKey];

			MessageKeeper.Add(character, text);

			gameObject.SetActive(true);
			CurrentAvatar = avatar;
			AvatarImage1.sprite = CurrentAvatar;
			CharacterTextView.text = character;

			return ShowDialog()
				.Then(ExpandDialog)
				.Then(() => ShowMessage(text));
		}

		/// <summary>
		/// Clearing the text takes no time, so the returned promise resolves after the 0.5 s shrink
		/// and then the 0.3 s fade, with the object inactive.
		/// </summary>
		public IPromise Hide() {
			return HideMessage()
				.Then(ShrinkDialog)
				.Then(HideDialog);
		}

		/// <summary>
		/// Keeps the box open: the new sprite goes onto AvatarImage2 first and ChangeAvatar later
		/// copies it back onto AvatarImage1. The name label changes at once, before the avatar
		/// animation starts.
		/// </summary>
		public IPromise NextCharacter(Sprite avatar, string characterKey, string textKey) {
			string text = Localization[textKey];
			string character = Localization[characterKey];

			MessageKeeper.Add(character, text);

			CurrentAvatar = avatar;
			AvatarImage2.sprite = CurrentAvatar;
			CharacterTextView.text = character;

			return HideMessage()
				.Then(() => ChangeAvatar(avatar))
				.Then(() => ShowMessage(text));
		}

		/// <summary>
		/// The speaker logged is whatever the name label already shows, so Show or NextCharacter
		/// must have set it first.
		/// </summary>
		public IPromise NextMessage(string textKey) {
			string text = Localization[textKey];

			MessageKeeper.Add(CharacterTextView.text, text);

			return HideMessage()
				.Then(() => ShowMessage(text));
		}

		public void Reset() {
			Button.onClick.RemoveAllListeners();
		}

		/// <summary>
		/// Removing every listener first also drops the EndMessageAnimation skip handler, so this
		/// belongs after the message promise has resolved; the new handler clears itself through
		/// Reset before resolving, so one click resolves one promise.
		/// </summary>
		public virtual IPromise WaitForClick() {
			Deferred clickPromise = new Deferred();

			Button.onClick.RemoveAllListeners();
			Button.onClick.AddListener(() => {
				AudioManager.PlayOneShot(Sounds.TapDialog);
				Reset();
				clickPromise.Resolve();
			});

			return clickPromise.Promise();
		}

		/// <summary>
		/// Hides the box and sets the avatars' rest state, which ChangeAvatar restores: image 1
		/// opaque white, image 2 fully transparent black.
		/// </summary>
		void Init() {
			gameObject.SetActive(false);

			AvatarImage1.color = Color.white;
			AvatarImage2.color = new Color(0f, 0f, 0f, 0f);
		}

		/// <summary>
		/// Scale 0.7→1 and alpha 0→1 run in parallel over ShowDuration; the promise is tied to a
		/// separate wait, not to either tween.
		/// </summary>
		IPromise ShowDialog() {
			AudioManager.PlayOneShot(Sounds.OpenDialog);
			
			Deferred promise = new Deferred();

			Tween<float> scaleTween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(0.7f)
				.SetEndValue(1f)
				.SetDuration(ShowDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				MainGroup.transform.localScale = new Vector3(currentValue, currentValue, currentValue);
			});
			scaleTween.Play();

			Tween<float> alphaTween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(0f)
				.SetEndValue(1f)
				.SetDuration(ShowDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				MainGroup.alpha = currentValue;
			});
			alphaTween.Play();

			TweenWait wait = TweenWait.Obtain(ShowDuration * 1.5f);
			wait.AutoCleanup = true;
			wait.SetIsTimeScaleIndependent(true)
				.OnCompleted((TweenBase tween) => {
				promise.Resolve();
			})
			.Play();

			return promise.Promise();
		}

		/// <summary>
		/// Scales from the current scale down to HideWindowScale while fading alpha from 1 to 0;
		/// only the fade's completion deactivates the object and resolves.
		/// </summary>
		IPromise HideDialog() {
			Deferred promise = new Deferred();

			Tween<float> scaleTween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(MainGroup.transform.localScale.x)
				.SetEndValue(HideWindowScale)
				.SetDuration(ShowDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				MainGroup.transform.localScale = new Vector3(currentValue, currentValue, currentValue);
			});
			scaleTween.Play();


			TweenBase alphaTween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(1)
				.SetEndValue(0)
				.SetDuration(ShowDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				MainGroup.alpha = currentValue;
			})
			.OnCompleted((TweenBase currentValue) => {
				gameObject.SetActive(false);
				promise.Resolve();
			});
			alphaTween.Play();

			return promise.Promise();
		}

		/// <summary>
		/// Three 0.5 s tweens run together: the title's anchored x moves to ShowTitlePositionY with
		/// y left as it is, the message group fades in, and the dialog widens to ShowWindowWidth.
		/// The promise follows the width tween.
		/// </summary>
		IPromise ExpandDialog() {
			Deferred promise = new Deferred();

			Tween<float> titleTween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(TitleRect.anchoredPosition.x)
				.SetEndValue(ShowTitlePositionY)
				.SetDuration(ExpandDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				TitleRect.anchoredPosition = new Vector2(currentValue, TitleRect.anchoredPosition.y);
			});
			titleTween.Play();

			Tween<float> messageTween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(0f)
				.SetEndValue(1f)
				.SetDuration(ExpandDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				MessageGroup.alpha = currentValue;
			});
			messageTween.Play();
		
			TweenBase tween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(DialogRect.sizeDelta.x)
				.SetEndValue(ShowWindowWidth)
				.SetDuration(ExpandDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				DialogRect.sizeDelta = new Vector2(currentValue, DialogRect.sizeDelta.y);
			})
			.OnCompleted((TweenBase currentValue) => {
				promise.Resolve();
			});
			tween.Play();

			// The circle spin runs alongside and its promise is ignored, so the expand does not
			// wait for its 2 s.
			RotateCircle();

			return promise.Promise();
		}

		/// <summary>
		/// Mirror of ExpandDialog: title x back to 0, message group faded to 0 and width down to
		/// HideWindowWidth, resolving with the width tween.
		/// </summary>
		IPromise ShrinkDialog() {
			AudioManager.PlayOneShot(Sounds.CloseDialog);
			Deferred promise = new Deferred();

			Tween<float> titleTween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(TitleRect.anchoredPosition.x)
				.SetEndValue(0f)
				.SetDuration(ExpandDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				TitleRect.anchoredPosition = new Vector2(currentValue, TitleRect.anchoredPosition.y);
			});
			titleTween.Play();

			Tween<float> messageTween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(1f)
				.SetEndValue(0f)
				.SetDuration(ExpandDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				MessageGroup.alpha = currentValue;
			});
			messageTween.Play();
		
			TweenBase tween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(DialogRect.sizeDelta.x)
				.SetEndValue(HideWindowWidth)
				.SetDuration(ExpandDuration)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute((float currentValue) => {
				DialogRect.sizeDelta = new Vector2(currentValue, DialogRect.sizeDelta.y);
			})
			.OnCompleted((TweenBase currentValue) => {
				promise.Resolve();
			});
			tween.Play();

			return promise.Promise();
		}

		/// <summary>
		/// Writes the first character synchronously, then registers the skip listener; the returned
		/// promise resolves when EndMessageAnimation runs.
		/// </summary>
		IPromise ShowMessage(string text) {
			WriteCharDeferred = new Deferred();

			CurrentText = text;
			MessageTextView.text = string.Empty;
			WriteNextChar();

			// A click before typing ends jumps straight to the full text.
			Button.onClick.AddListener(EndMessageAnimation);

			return WriteCharDeferred.Promise();
		}

		/// <summary>
		/// Shared end of typing, reached from WriteNextChar at the end of the text or from a click;
		/// removing the skip listener keeps a later click from resolving the promise again.
		/// </summary>
		void EndMessageAnimation() {
			Button.onClick.RemoveAllListeners();

			MessageTextView.text = CurrentText;
			CurrentCharIndex = 0;

			// Stopping the pending wait keeps WriteNextChar from appending more characters after
			// the full text is shown.
			WriteNextCharTween.Stop();
			WriteCharDeferred.Resolve();
		}

		/// <summary>
		/// Only empties the text and returns an already resolved promise, so chains continue at
		/// once.
		/// </summary>
		IPromise HideMessage() {
			Deferred promise = new Deferred();
			
			MessageTextView.text = string.Empty;
			
			return promise.Resolve();
		}

		/// <summary>
		/// Over 0.6 s, image 1 turns to −120° while image 2 turns from +120° to 0 and fades from
		/// transparent black to opaque white; the fade's completion puts image 1 back in front with
		/// the new sprite and hides image 2 again.
		/// </summary>
		IPromise ChangeAvatar(Sprite sprite) {
			AudioManager.PlayOneShot(Sounds.AvatarRotate);

			Deferred promise = new Deferred();

			AvatarImage2.sprite = sprite;

			AvatarImage1.TweenRotateTo(new Vector3(0f, 0f, -AvatarRotation))
				.SetTimeScaleIndependent(true)
				.SetDuration(AvatarChangeDuration)
				.SetEasing(TweenEasingFunctions.EaseInOutExpo)
				.OnCompleted((TweenBase currentValue) => {
				// Straightens image 1 so it starts upright at the next change.
				AvatarImage1.transform.rotation = Quaternion.identity;
			}).Play();

			AvatarImage2.TweenRotateTo(new Vector3(0f, 0f, 0f))
				.SetTimeScaleIndependent(true)
				.SetStartValue(new Vector3(0f, 0f, AvatarRotation))
				.SetEasing(TweenEasingFunctions.EaseInOutExpo)
				.SetDuration(AvatarChangeDuration)
				.Play();

			TweenBase alphaTween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(0f)
				.SetEndValue(1f)
				.SetDuration(AvatarChangeDuration)
				.SetEasing(TweenEasingFunctions.EaseInOutExpo)
				.OnExecute((float currentValue) => {
				AvatarImage2.color = new Color(currentValue, currentValue, currentValue, currentValue);
			})
			.OnCompleted((TweenBase currentValue) => {
				AvatarImage1.color = Color.white;
				AvatarImage2.color = new Color(0f, 0f, 0f, 0f);
				// Copying the sprite back frees image 2 to take the incoming avatar at the next
				// NextCharacter.
				AvatarImage1.sprite = AvatarImage2.sprite;
				promise.Resolve();
			});
			alphaTween.Play();

			return promise.Promise();
		}

		IPromise RotateCircle() {
			Deferred promise = new Deferred();

			TweenBase tween = Tween<float>.Obtain()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetStartValue(0f)
				.SetEndValue(1f)
				.SetDuration(CircleDuration)
				.SetEasing(TweenEasingFunctions.Linear)
				.OnExecute((float currentValue) => {
				// Turns the circle 1° each time the tween executes, ignoring currentValue, so the
				// total angle depends on how many updates fit into 2 s: at 60 updates per second
				// it turns about 120°.
				CircleRect.transform.Rotate(0, 0, 1f);
			})
			.OnCompleted((TweenBase currentValue) => {
				promise.Resolve();
			});
			tween.Play();
		
			return promise.Promise();
		}

		/// <summary>
		/// Appends one character and plays the typing sound, then schedules itself again after a
		/// 0.01 s wait.
		/// </summary>
		void WriteNextChar() {
			// For "Hi": the first call writes H and sets the index to 1, the next writes i and
			// sets it to 2, and the third finds 2 ≥ 2 and ends the message.
			if (CurrentCharIndex >= CurrentText.Length) {
				EndMessageAnimation();
				return;
			}

			AudioManager.PlayOneShot(Sounds.DialogTyping);

			MessageTextView.text += CurrentText[CurrentCharIndex];
			++CurrentCharIndex;
			
			WriteNextCharTween = TweenWait.Obtain(WriteCharDuration);
			WriteNextCharTween.AutoCleanup = true;
			WriteNextCharTween.IsTimeScaleIndependent = true;
			WriteNextCharTween.TweenCompleted = delegate(TweenBase tween) {
				WriteNextChar();
			};
			WriteNextCharTween.Play();
		}
	}
}
