/*
 * Awake routes every button through Click or ClickBack, which play a sound and then raise the
 * matching event. The panel holds no settings of its own: whoever listens to the events writes the
 * chosen resolution, quality, window mode, display and volumes back through the Show methods.
 * Update and the volume Show methods share ShownMusicVolume and ShownSFXVolume: Update reports a
 * slider only when it differs from its stored value, and a Show call stores what it writes. Awake
 * must run before any Show call or Update, since it fetches the audio manager and localization
 * from CompositionRoot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	/// <summary>
	/// The video and audio settings panel, for the main menu and for the pause menu alike. Each
	/// setting has a Next and a Prev button; the volumes are sliders, reported once a frame when the
	/// player has moved them.
	/// </summary>
	public class GameSettingsView : MonoBehaviour, IGameSettingsView
	{
		public Button NextResolutionButton;
		public Button PrevResolutionButton;
		public Button NextQualityButton;
		public Button PrevQualityButton;
		public Button NextFullScreenButton;
		public Button PrevFullScreenButton;
		public Button NextDisplayButton;
		public Button PrevDisplayButton;
		public Button ResetButton;
		public Button ApplyButton;
		public Button BackButton;

		public Text ResolutionText;
		public Text QualityText;
		public Text FullScreenText;
		public Text DisplayText;
		/// <summary>
		/// The whole display row, switched by ShowDisplaysSetting and HideDisplaysSetting.
		/// </summary>
		public GameObject DisplaysSetting;

		public Slider MusicVolumeSlider;
		public Slider SFXVolumeSlider;

		public event Action NextResolutionClicked = () => {};
		public event Action PrevResolutionClicked = () => {};
		public event Action NextQualityClicked = () => {};
		public event Action PrevQualityClicked = () => {};
		public event Action NextFullScreenClicked = () => {};
		public event Action PrevFullScreenClicked = () => {};
		public event Action NextDisplayClicked = () => {};
		public event Action PrevDisplayClicked = () => {};
		public event Action ResetClicked = () => {};
		public event Action ApplyClicked = () => {};
		public event Action BackClicked = () => {};
		/// <summary>
		/// Every event starts with an empty handler, so raising it needs no null check even with no
		/// listener.
		/// </summary>
		public event Action<float> MusicVolumeChanged = value => {};
		public event Action<float> SFXVolumeChanged = value => {};

		/// <summary>
		/// The slider values last shown or reported; a slider that differs has been moved.
		/// </summary>
		private float ShownMusicVolume;
		private float ShownSFXVolume;

		private AudioManager AudioManager;
		private ILocalization Localization;

		/// <summary>
		/// Reads the slider directly, so it can hold a value that Update has not reported yet.
		/// </summary>
		public float MusicVolumeValue
		{
			get { return MusicVolumeSlider.value; }
		}

		public float SFXVolumeValue
		{
			get { return SFXVolumeSlider.value; }
		}

		private void Awake()
		{
			AudioManager = CompositionRoot.GetAudioManager();
			Localization = CompositionRoot.GetLocalization();

			NextResolutionButton.onClick.AddListener(() => Click(NextResolutionClicked));
			PrevResolutionButton.onClick.AddListener(() => Click(PrevResolutionClicked));
			NextQualityButton.onClick.AddListener(() => Click(NextQualityClicked));
			PrevQualityButton.onClick.AddListener(() => Click(PrevQualityClicked));
			NextFullScreenButton.onClick.AddListener(() => Click(NextFullScreenClicked));
			PrevFullScreenButton.onClick.AddListener(() => Click(PrevFullScreenClicked));
			NextDisplayButton.onClick.AddListener(() => Click(NextDisplayClicked));
			PrevDisplayButton.onClick.AddListener(() => Click(PrevDisplayClicked));
			ResetButton.onClick.AddListener(() => Click(ResetClicked));
			ApplyButton.onClick.AddListener(() => Click(ApplyClicked));
			// Back has its own handler so it plays the back sound instead of the click sound.
			BackButton.onClick.AddListener(ClickBack);

			// Storing the prefab's starting values here keeps the first Update from reporting them
			// as a change.
			ShownMusicVolume = MusicVolumeSlider.value;
			ShownSFXVolume = SFXVolumeSlider.value;
		}

		private void Update()
		{
			// The exact comparison reports any change, however small; several moves within one
			// frame give one event carrying the last value.
			if (MusicVolumeSlider.value != ShownMusicVolume)
			{
				ShownMusicVolume = MusicVolumeSlider.value;
				MusicVolumeChanged(ShownMusicVolume);
			}

			if (SFXVolumeSlider.value != ShownSFXVolume)
			{
				ShownSFXVolume = SFXVolumeSlider.value;
				SFXVolumeChanged(ShownSFXVolume);
			}
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void ShowDisplaysSetting()
		{
			DisplaysSetting.SetActive(true);
		}

		public void HideDisplaysSetting()
		{
			DisplaysSetting.SetActive(false);
		}

		public void ShowResolution(Resolution resolution)
		{
			// For example, a 1920 by 1080 resolution shows as "1920 x 1080"; the refresh rate is
			// not shown.
			ResolutionText.text = resolution.width + " x " + resolution.height;
		}

		public void ShowDisplay(int displayIndex)
		{
			// Displays are counted from 1 for the player.
			DisplayText.text = (displayIndex + 1).ToString();
		}

		public void ShowFullScreen(bool isFullscreen)
		{
			// Both texts are localization keys, so the label follows the current language.
			FullScreenText.text = isFullscreen ? Localization["#FULLSCREEN"] : Localization["#WINDOWED"];
		}

		public void ShowQuality(int qualityIndex)
		{
			// The index runs over the project's quality levels; one outside 0 to names.Length - 1
			// throws IndexOutOfRangeException.
			QualityText.text = QualitySettings.names[qualityIndex];
		}

		public void ShowMusicVolume(float value)
		{
			MusicVolumeSlider.value = value;
			// Reading the value back stores what the slider really holds after it clamps to its
			// min and max, so Update sees no difference and does not echo the value as a player
			// change.
			ShownMusicVolume = MusicVolumeSlider.value;
		}

		public void ShowSFXVolume(float value)
		{
			SFXVolumeSlider.value = value;
			ShownSFXVolume = SFXVolumeSlider.value;
		}

		private void Click(Action clicked)
		{
			AudioManager.PlayOneShot(Sounds.ClickButton);
			clicked();
		}

		private void ClickBack()
		{
			AudioManager.PlayOneShot(Sounds.BackButton);
			BackClicked();
		}
	}
}
