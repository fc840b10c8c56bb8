/*
 * Pause screen with exit and resume buttons, the mission title and a message list rebuilt on each
 * Show. A resume click raises ResumeClicked and settles the promise from WaitForResume.
 */
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	public class PauseMenuView : MonoBehaviour, IPauseMenuView
	{
		public Button ExitButton;
		public Button ResumeButton;
		public ScrollRect ScrollRect;
		public Text MissionNameText;
		public Text MissionIndexText;

		/// <summary>
		/// Empty default handlers let the events be raised without null checks.
		/// </summary>
		public event System.Action ExitClicked = () => { };
		public event System.Action ResumeClicked = () => { };

		private Deferred DeferredResume;

		ZeroList<MessageView> Messages = new ZeroList<MessageView>();

		private IViewFactory Viewfactory;
		private AudioManager AudioManager;
		private ILocalization Localization;
		private MessageKeeper MessageKeeper;
		private IResourceManager ResourceManager;
		
		public RectTransform GameSettingsPanel
		{
			get { return null; }
		}

		void Awake()
		{
			Viewfactory = CompositionRoot.GetViewFactory();
			AudioManager = CompositionRoot.GetAudioManager();
			Localization = CompositionRoot.GetLocalization();
			MessageKeeper = CompositionRoot.GetMessageKeeper();
			ResourceManager = CompositionRoot.GetResourceManager();

			ExitButton.onClick.AddListener(Exit);
			ResumeButton.onClick.AddListener(Resume);
		}

		public IPromise WaitForResume()
		{
			// Each call replaces the previous deferred, and Resume resolves only the latest one.
			DeferredResume = new Deferred();
			return DeferredResume.Promise();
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

		public void Show(int missionIndex, string missionName)
		{
			gameObject.SetActive(true);

			// For index 3 this gives the localized mission label, a space, then 3.
			MissionIndexText.text = Localization["#MISSION"] + " " + missionIndex;
			MissionNameText.text = missionName;

			RefreshMessages();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		private void RefreshMessages()
		{
			// Views from earlier refreshes are hidden rather than reused, and a new view is
			// created for every message.
			for (int i = 0; i < Messages.Count; i++)
			{
				Messages[i].gameObject.SetActive(false);
			}

			int count = MessageKeeper.Messages.Count;
			for (int i = 0; i < count; i++)
			{
				// The loop walks backwards so the newest message comes first. With 3 messages it
				// reads indices 2, 1, 0.
				var message = MessageKeeper.Messages[count - 1 - i];
				var messageView = Viewfactory.CreatePauseMessageView(ScrollRect.content);
				messageView.Initialize(message.Character, message.Text);
				Messages.Add(messageView);
			}

			// Scrolls to the top so the newest message is in view.
			ScrollRect.normalizedPosition = Vector2.one;
		}
		
		public void ShowResumeHint()
		{
		}

		public void HideResumeHint()
		{
		}
	}
}
