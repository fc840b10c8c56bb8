/*
 * Animated pause window for the PC layout. Show slides the window in from the left, fades its body
 * in and only then wires the resume button. Hide runs the steps in reverse order and deactivates
 * the object at the end. Clicking the background resumes at any time. Two tabs, messages and
 * settings, switch by animating a shared scrollbar.
 */
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	public class PauseMenuViewPC : MonoBehaviour, IPauseMenuView
	{
		public Button ExitButton;
		public Button ResumeButton;
		public Button BackgroundButton;
		public Button MessageButton;
		public Button SettingsButton;
		public Scrollbar TabsScrollBar;
		public GameObject MessageTab;
		public GameObject SettingsTab;
		public ScrollRect ScrollRect;
		public Text MissionNameText;
		public Text MissionIndexText;
		public RectTransform Window;
		public CanvasGroup WindowBody;
		public RectTransform FGameSettingsPanel;

		const float WindowShowTime = .1f;
		/// <summary>
		/// Off-screen x offset of the window's anchored position; the shown position is 0.
		/// </summary>
		const float WindowHidePosition = -1000f;

		public event System.Action ExitClicked = () => { };
		public event System.Action ResumeClicked = () => { };

		private Deferred DeferredResume;
		private Tween<float> WindowTween;
		private Tween<float> WindowBodyTween;

		ZeroList<MessageView> Messages = new ZeroList<MessageView>();
		private ITutorialSingleAction ResumeHint;

		private IViewFactory Viewfactory;
		private AudioManager AudioManager;
		private ILocalization Localization;
		private MessageKeeper MessageKeeper;
		private IResourceManager ResourceManager;
		
		public RectTransform GameSettingsPanel
		{
			get { return FGameSettingsPanel; }
		}

		void Awake()
		{
			Viewfactory = CompositionRoot.GetViewFactory();
			AudioManager = CompositionRoot.GetAudioManager();
			Localization = CompositionRoot.GetLocalization();
			MessageKeeper = CompositionRoot.GetMessageKeeper();
			ResourceManager = CompositionRoot.GetResourceManager();

			ExitButton.onClick.AddListener(Exit);
			// The background resumes from the start, while ResumeButton gets its listener only
			// after each show finishes.
			BackgroundButton.onClick.AddListener(Resume);

			MessageButton.onClick.AddListener(ShowMessageTab);
			SettingsButton.onClick.AddListener(ShowSettingsTab);

			WindowTween = new Tween<float>();
			WindowBodyTween = new Tween<float>();
		}

		public void Show(int missionIndex, string missionName)
		{
			ShowMessageTab();

			gameObject.SetActive(true);
			WindowBody.alpha = 0;
			WindowBodyTween.Stop();
			WindowBodyTween = new Tween<float>();
			// The body fade is set to wait WindowShowTime and run for 0.02 s. It is only played
			// once the window slide completes.
			WindowBodyTween
				.SetDelay(WindowShowTime)
				.SetTimeScaleIndependent(true)
				.SetStartValue(0)
				.SetEndValue(1)
				.SetDuration(.02f)
				.OnExecute(value => WindowBody.alpha = value)
				.OnCompleted(tween => ResumeButton.onClick.AddListener(Resume));

			WindowTween.Stop();

			// Slides from x = -1000 to 0 over 0.1 s with an ease-out curve.
			WindowTween
				.SetTimeScaleIndependent(true)
				.SetStartValue(WindowHidePosition)
				.SetEndValue(0)
				.SetDuration(WindowShowTime)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute(value => Window.anchoredPosition = new Vector2(value, 0));

			WindowTween.OnCompleted(tween => WindowBodyTween.Play());
			WindowTween.Play();

			MissionIndexText.text = Localization["#MISSION"] + " " + missionIndex;
			MissionNameText.text = missionName;

			RefreshMessages();
		}

		public void Hide()
		{
			// The listener is removed first, so the button cannot fire Resume while the window is
			// leaving.
			ResumeButton.onClick.RemoveListener(Resume);

			// Fresh tweens keep the show-time delay and the listener callback out of the hide
			// sequence.
			WindowTween.Stop();
			WindowTween = new Tween<float>();
			WindowTween
				.SetTimeScaleIndependent(true)
				.SetStartValue(0)
				.SetEndValue(WindowHidePosition)
				.SetDuration(WindowShowTime)
				.SetEasing(TweenEasingFunctions.EaseInQuad)
				.OnExecute(value => Window.anchoredPosition = new Vector2(value, 0));
			WindowTween.OnCompleted(tween => gameObject.SetActive(false));

			WindowBodyTween.Stop();
			WindowBodyTween = new Tween<float>();
			WindowBodyTween
				.SetTimeScaleIndependent(true)
				.SetStartValue(1)
				.SetEndValue(0)
				.SetDuration(.02f)
				.OnExecute(value => WindowBody.alpha = value);
			// This reverses Show. The body fades out in 0.02 s, then the window slides to -1000
			// with ease-in and the object deactivates.
			WindowBodyTween.OnCompleted(tween => WindowTween.Play());
			WindowBodyTween.Play();
		}

		public IPromise WaitForResume()
		{
			DeferredResume = new Deferred();
			return DeferredResume.Promise();
		}

		public void ShowResumeHint()
		{			
			// Takes a pooled hint widget and parents it to the resume button, keeping its local
			// layout values.
			var hint = ResourceManager.GetFromPool<Widgets>(Widgets.MouseClick2DBig);
			ResumeHint = hint.GetComponentAs<ITutorialSingleAction>();
			hint.transform.SetParent(ResumeButton.transform, false);
			var position = Vector3.zero;
			
			ResumeHint.Show(position);
			// The position is reset after Show, so the hint sits at the button's pivot whatever
			// Show did with it.
			hint.transform.localPosition = Vector3.zero;
		}
		
		public void HideResumeHint()
		{
			// Expects ShowResumeHint to have run first; otherwise ResumeHint is null.
			ResumeHint.Hide();
			ResumeHint = null;
		}

		void ShowMessageTab()
		{
			// The active tab's button is disabled, so that tab cannot be picked again.
			MessageButton.interactable = false;
			SettingsButton.interactable = true;

			// A one-shot tween that cleans itself up eases the scrollbar from its current value to
			// 0, the message side. ShowSettingsTab eases it to 1 instead.
			new Tween<float>()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetDuration(WindowShowTime)
				.SetEasing(TweenEasingFunctions.EaseInSine)
				.SetStartValue(TabsScrollBar.value)
				.SetEndValue(0)
				.OnExecute(value => TabsScrollBar.value = value)
				.Play();

			// The tab objects switch at once; only the scrollbar is animated.
			MessageTab.SetActive(true);
			SettingsTab.SetActive(false);
		}

		void ShowSettingsTab()
		{
			MessageButton.interactable = true;
			SettingsButton.interactable = false;

			new Tween<float>()
				.SetAutoCleanup(true)
				.SetTimeScaleIndependent(true)
				.SetDuration(WindowShowTime)
				.SetEasing(TweenEasingFunctions.EaseInSine)
				.SetStartValue(TabsScrollBar.value)
				.SetEndValue(1)
				.OnExecute(value => TabsScrollBar.value = value)
				.Play();

			MessageTab.SetActive(false);
			SettingsTab.SetActive(true);
		}


		void Resume()
		{
			AudioManager.PlayOneShot(Sounds.BackButton);
			ResumeClicked();
			if (DeferredResume != null)
			{
				// The field is cleared before resolving, so a callback that calls WaitForResume
				// again keeps its new deferred.
				var deferred = DeferredResume;
				DeferredResume = null;
				deferred.Resolve();
			}
		}

		void Exit()
		{
			AudioManager.PlayOneShot(Sounds.ClickButton);
			ExitClicked();
		}

		private void RefreshMessages()
		{
			for (int i = 0; i < Messages.Count; i++)
			{
				Messages[i].gameObject.SetActive(false);
			}

			int count = MessageKeeper.Messages.Count;
			for (int i = 0; i < count; i++)
			{
				// Newest message first: with 3 messages this reads indices 2, 1, 0.
				var message = MessageKeeper.Messages[count - 1 - i];
				var messageView = Viewfactory.CreatePauseMessageView(ScrollRect.content);
				messageView.Initialize(message.Character, message.Text);
				Messages.Add(messageView);
			}

			ScrollRect.normalizedPosition = Vector2.one;
		}
	}
}
