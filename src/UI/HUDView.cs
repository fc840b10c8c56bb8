using System;
using DaikonForge.Tween;
using Evtebex.Async;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	/// <summary>
	/// The mission's HUD: the info panel with the mission time and the Karmium, the pause and
	/// select-all buttons, the hints that point at them, the letterbox and a black fader. Its
	/// animations are time-scale independent, so they also run while the game is paused.
	/// </summary>
	public class HUDView : MonoBehaviour, IHUDView
	{
		private const float InfoPanelShowTime = 0.5f;
		private const float InfoPanelHideOffset = 300f;

		public Button PauseButton;
		public Button SelectAllButton;
		public RectTransform InfoPanel;
		public Text TimeText;
		public Text KarmiumText;
		public GameObject PauseHint;
		public GameObject ResourcesHint;
		public CanvasGroup Fader;

		public event Action PauseClicked = delegate { };

		private IWidget Letterbox;
		private Vector2 InfoPanelPosition;
		private Tween<Vector2> InfoPanelTween = new Tween<Vector2>();
		private Tween<float> FaderTween = new Tween<float>();

		void Awake()
		{
			Letterbox = CompositionRoot.GetViewFactory().CreateLetterboxWidget(transform);

			// The panel's place in the prefab is where it is shown; hidden, it waits above it.
			InfoPanelPosition = InfoPanel.anchoredPosition;
			Fader.alpha = 0;

			PauseButton.onClick.AddListener(() => PauseClicked());
			SelectAllButton.onClick.AddListener(() => CompositionRoot.GetHumanArmy().SelectAllUnitsAtScreen());
		}

		/// <summary>
		/// Seconds, shown as minutes and seconds rounded up, so the display reaches 00:00 only when
		/// the time is over.
		/// </summary>
		public void SetTimeValue(float value)
		{
			var seconds = Mathf.CeilToInt(value);
			TimeText.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
		}

		public void SetKarmiumValue(int value)
		{
			KarmiumText.text = value.ToString();
		}

		public void ShowInfoPanel()
		{
			InfoPanelTween.Stop();
			InfoPanel.anchoredPosition = InfoPanelPosition;
			InfoPanel.gameObject.SetActive(true);
		}

		public void HideInfoPanel()
		{
			InfoPanelTween.Stop();
			InfoPanel.gameObject.SetActive(false);
		}

		/// <summary>
		/// The panel slides down into place.
		/// </summary>
		public IPromise ShowInfoPanelAnimated()
		{
			InfoPanel.gameObject.SetActive(true);
			return MoveInfoPanel(InfoPanelPosition + new Vector2(0, InfoPanelHideOffset), InfoPanelPosition);
		}

		/// <summary>
		/// The panel slides up and is switched off at the end.
		/// </summary>
		public IPromise HideInfoPanelAnimated()
		{
			return MoveInfoPanel(InfoPanel.anchoredPosition, InfoPanelPosition + new Vector2(0, InfoPanelHideOffset))
				.Done(() => InfoPanel.gameObject.SetActive(false));
		}

		public void ShowSelectAllButton()
		{
			SelectAllButton.gameObject.SetActive(true);
		}

		public void HideSelectAllButton()
		{
			SelectAllButton.gameObject.SetActive(false);
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void ShowPauseButton()
		{
			PauseButton.gameObject.SetActive(true);
		}

		public void HidePauseButton()
		{
			PauseButton.gameObject.SetActive(false);
		}

		public void ShowPauseHint()
		{
			PauseHint.SetActive(true);
		}

		public void HidePauseHint()
		{
			PauseHint.SetActive(false);
		}

		public void ShowResourcesHint()
		{
			ResourcesHint.SetActive(true);
		}

		public void HideResourcesHint()
		{
			ResourcesHint.SetActive(false);
		}

		public IPromise ShowLetterbox()
		{
			return Letterbox.Show();
		}

		public IPromise HideLetterbox()
		{
			return Letterbox.Hide();
		}

		/// <summary>
		/// The screen comes back from black.
		/// </summary>
		public IPromise FadeIn(float duration)
		{
			return Fade(0, duration);
		}

		/// <summary>
		/// The screen goes black.
		/// </summary>
		public IPromise FadeOut(float duration)
		{
			return Fade(1, duration);
		}

		/// <summary>
		/// A new move stops the one under way; the stopped move's promise stays pending.
		/// </summary>
		private IPromise MoveInfoPanel(Vector2 from, Vector2 to)
		{
			var deferred = new Deferred();
			InfoPanelTween.Stop();
			InfoPanelTween = new Tween<Vector2>()
				.SetTimeScaleIndependent(true)
				.SetStartValue(from)
				.SetEndValue(to)
				.SetDuration(InfoPanelShowTime)
				.SetEasing(TweenEasingFunctions.EaseOutQuad)
				.OnExecute(value => InfoPanel.anchoredPosition = value)
				.OnCompleted(tween => deferred.Resolve());
			InfoPanelTween.Play();
			return deferred.Promise();
		}

		private IPromise Fade(float alpha, float duration)
		{
			var deferred = new Deferred();
			FaderTween.Stop();
			FaderTween = new Tween<float>()
				.SetTimeScaleIndependent(true)
				.SetStartValue(Fader.alpha)
				.SetEndValue(alpha)
				.SetDuration(duration)
				.OnExecute(value => Fader.alpha = value)
				.OnCompleted(tween => deferred.Resolve());
			FaderTween.Play();
			return deferred.Promise();
		}
	}
}
