using System;
using Mars.UI;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// The main menu of the planet scene. It makes its view and the settings panel, hidden until
	/// shown, and registers itself so that the camera transition finds it. Like the mission selector,
	/// it gets its camera pivot from the Pivot on its object.
	/// </summary>
	public class MainMenu : MonoBehaviour, IMainMenu, IPivotHolder
	{
		public RectTransform ViewContainer;

		private IMainMenuView View;
		private IGameSettingsView GameSettingsView;
		private IGameSettings GameSettings;
		private IConfiguration Configuration;
		private LoadingScreen LoadingScreen;
		private AudioManager AudioManager;

		public event Action CampaignStarting = () => {};

		public Transform CameraPivot { get; private set; }

		private void Awake()
		{
			Configuration = CompositionRoot.GetConfiguration();
			LoadingScreen = CompositionRoot.GetLoadingScreen();
			AudioManager = CompositionRoot.GetAudioManager();
			var viewFactory = CompositionRoot.GetViewFactory();

			View = viewFactory.CreateMainMenuView(ViewContainer);
			// Shown by the camera transition once the camera is at the menu.
			View.Hide();
			View.SetDebugToggle(Configuration.AllMissionsUnlocked);
			View.IntroClicked += ShowIntro;
			View.CampaignClicked += StartCampaign;
			View.SettingsClicked += ShowSettings;
			View.DebugClicked += SetAllMissionsUnlocked;
			View.ExitClicked += Exit;

			GameSettingsView = viewFactory.CreateGameSettingsView(ViewContainer);
			GameSettingsView.Hide();
			GameSettingsView.BackClicked += HideSettings;

			GameSettings = new GameSettings(CompositionRoot.GetTimers());
			GameSettings.AttachView(GameSettingsView);
			// The sounds playing take the new volumes at once.
			GameSettings.MusicVolumeChanged += () => AudioManager.MusicVolume = GameSettings.MusicVolume;
			GameSettings.SFXVolumeChanged += () => AudioManager.SFXVolume = GameSettings.SFXVolume;

			CompositionRoot.SetMainMenu(this);
		}

		private void Start()
		{
			// The menu scene is loaded: the loading screen has done its part.
			LoadingScreen.Hide();
		}

		public void AddPivot(Transform pivot)
		{
			CameraPivot = pivot;
		}

		public void Show()
		{
			View.Show();
		}

		public void Hide()
		{
			View.Hide();
		}

		private void ShowIntro()
		{
			LoadingScreen.LoadLevel(Scenes.Intro);
		}

		private void StartCampaign()
		{
			CampaignStarting();
		}

		/// <summary>
		/// The settings panel takes the place of the buttons; it rereads the live screen state on
		/// every opening, so choices left unapplied last time are dropped.
		/// </summary>
		private void ShowSettings()
		{
			View.HideButtons();
			GameSettings.Initialize();
			GameSettingsView.Show();
		}

		private void HideSettings()
		{
			GameSettingsView.Hide();
			View.ShowButtons();
		}

		private void SetAllMissionsUnlocked(bool isOn)
		{
			Configuration.AllMissionsUnlocked = isOn;
		}

		private void Exit()
		{
			Application.Quit();
		}
	}
}
