/*
 * Builds the PC main menu scene out of plain GameObjects and drives it through button clicks,
 * checking the camera flights, the settings, and the debug, exit and intro buttons.
 * MenuScene.Build creates the objects in a fixed order and then runs one frame, after which the
 * view properties can find each view under the shared canvas. The test class constructor calls
 * Frames.Reset before any scene is built. Each test then alternates clicks with Frames.Run or
 * Frames.RunSeconds, so that animations and delayed loads finish before the assertions read the
 * state.
 */
using System;
using System.Linq;
using Mars;
using Mars.Planets;
using Mars.UI;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	/// <summary>
	/// What the PC main menu scene holds: the camera rig that the orbit movement turns, with the main
	/// menu and the mission selector on their camera pivots, a marker for every mission, and the
	/// camera with its transition. The game's state (head mission, configuration) is set before.
	/// </summary>
	internal class MenuScene
	{
		/// <summary>
		/// Both menus get this canvas as their ViewContainer, and every view lookup below searches
		/// only under it.
		/// </summary>
		public RectTransform Canvas;
		public MainMenu MainMenu;
		public MissionSelectorPC Selector;
		public Camera Camera;
		public PlanetHorizontalMover HorizontalMover;
		public PlanetVerticalMover VerticalMover;
		/// <summary>
		/// Indexed by the Missions value cast to int, filled in Build; the selection test reads the
		/// chosen mission's pivot rotation from here.
		/// </summary>
		public Transform[] MarkerPivots;

		public MainMenuView MenuView
		{
			// The true argument includes inactive objects, which matters because the settings view
			// starts hidden. Single throws when the count is not exactly one, so each lookup also
			// checks that the view was created once.
			get { return Canvas.GetComponentsInChildren<MainMenuView>(true).Single(); }
		}

		public GameSettingsView SettingsView
		{
			get { return Canvas.GetComponentsInChildren<GameSettingsView>(true).Single(); }
		}

		public VerticalMissionSelectorView SelectorView
		{
			get { return Canvas.GetComponentsInChildren<VerticalMissionSelectorView>(true).Single(); }
		}

		public Missions[] Listed
		{
			// Keeps the order in which the scroll items are found, and the tests compare that
			// order against ordered arrays.
			get { return SelectorView.GetComponentsInChildren<MissionScrollItem>(true).Select(item => item.Mission).ToArray(); }
		}

		public Missions ActiveMarker
		{
			// Single fails unless exactly one marker is found, so this check depends on the
			// selector leaving only the chosen mission's marker to be found.
			get { return UnityEngine.Object.FindObjectsOfType<MissionMarker>().Single().Mission; }
		}

		public static MenuScene Build()
		{
			var scene = new MenuScene();
			scene.Canvas = (RectTransform)new GameObject("Canvas", typeof(RectTransform)).transform;

			var orbit = new GameObject("Orbit");
			scene.HorizontalMover = orbit.AddComponent<PlanetHorizontalMover>();
			var tilt = new GameObject("Tilt");
			tilt.transform.SetParent(orbit.transform, false);
			scene.VerticalMover = tilt.AddComponent<PlanetVerticalMover>();

			// Each marker sits on a pivot turned toward its place on the planet.
			var markers = new GameObject("Markers");
			markers.AddComponent<MissionMarkers>();
			// Pivots are stored at index (int)mission, so the array length is the number of enum
			// values.
			var missions = (Missions[])Enum.GetValues(typeof(Missions));
			scene.MarkerPivots = new Transform[missions.Length];
			foreach (var mission in missions)
			{
				var pivot = new GameObject(mission + "Pivot").transform;
				pivot.SetParent(markers.transform, false);
				// Every mission gets a distinct pitch and yaw. For example, the value 2 gives
				// Euler(12, 40, 0), so the orbit test can tell which pivot the rig turned to.
				pivot.rotation = Quaternion.Euler(10f + (int)mission, 20f * (int)mission, 0f);
				scene.MarkerPivots[(int)mission] = pivot;
				var marker = new GameObject(mission + "Marker");
				marker.transform.SetParent(pivot, false);
				marker.AddComponent<MissionMarker>().Mission = mission;
			}

			// Created after the markers and their pivots exist.
			new GameObject("OrbitMovement").AddComponent<OrbitMovement>();

			// The transition comes first, so it waits for the menus to register.
			var cameraObject = new GameObject("Camera");
			cameraObject.tag = "MainCamera";
			// The object stays inactive while the components are added and both animator fields
			// are set, and it is activated only once they are filled.
			cameraObject.SetActive(false);
			scene.Camera = cameraObject.AddComponent<Camera>();
			var transition = cameraObject.AddComponent<PlanetTransition>();
			transition.MainMenuAnimator = new GameObject("MainMenuPath").AddComponent<CameraPathAnimator>();
			transition.SettingsAnimator = new GameObject("SelectorPath").AddComponent<CameraPathAnimator>();
			cameraObject.SetActive(true);

			// Each menu holds the Pivot that hands it its camera pivot.
			var menuPivot = new GameObject("MainMenu");
			menuPivot.transform.SetParent(tilt.transform, false);
			menuPivot.transform.localPosition = new Vector3(3f, 0f, -10f);
			// Same pattern as the camera: inactive until ViewContainer and Pivot are in place.
			menuPivot.SetActive(false);
			scene.MainMenu = menuPivot.AddComponent<MainMenu>();
			scene.MainMenu.ViewContainer = scene.Canvas;
			menuPivot.AddComponent<Pivot>();
			menuPivot.SetActive(true);

			var selectorPivot = new GameObject("MissionSelector");
			selectorPivot.transform.SetParent(tilt.transform, false);
			// A different position and a 15 degree turn keep this pivot's transform distinct from
			// the main menu's, so the flight has somewhere to go.
			selectorPivot.transform.localPosition = new Vector3(2f, 1f, -8f);
			selectorPivot.transform.localRotation = Quaternion.Euler(0f, 15f, 0f);
			selectorPivot.SetActive(false);
			scene.Selector = selectorPivot.AddComponent<MissionSelectorPC>();
			scene.Selector.ViewContainer = scene.Canvas;
			selectorPivot.AddComponent<Pivot>();
			selectorPivot.SetActive(true);

			// No view is created in Build itself, so MenuView, SettingsView and SelectorView only
			// resolve after this frame lets the menus put their views under the canvas.
			Frames.Run(1);
			return scene;
		}

		/// <summary>
		/// Campaign, then the flight to the mission selector.
		/// </summary>
		public void OpenMissionSelector()
		{
			MenuView.CampaignButton.onClick.Invoke();
			// The first test shows the camera is parented to the selector after this same 2.1 s
			// wait.
			Frames.RunSeconds(2.1f);
		}
	}

	public class MenuTests
	{
		public MenuTests()
		{
			// xUnit makes a new instance for each test, so every test starts from a reset frame
			// clock.
			Frames.Reset();
		}

		[Fact]
		public void CampaignFliesTheCameraToTheSelectorAndBackReturnsToTheMenu()
		{
			var scene = MenuScene.Build();
			var menuView = scene.MenuView;

			menuView.CampaignButton.onClick.Invoke();
			// The menu view hides on the click itself, before any frame runs.
			Assert.False(menuView.gameObject.activeSelf);
			Frames.RunSeconds(2.1f);

			Assert.True(scene.SelectorView.IsActive);
			// Assert.Same checks reference identity: after the flight the camera is parented under
			// the selector's pivot.
			Assert.Same(scene.Selector.transform, scene.Camera.transform.parent);

			scene.SelectorView.BackButton.onClick.Invoke();
			// Back hides the selector at once; the flight back then needs another 2.1 s.
			Assert.False(scene.SelectorView.IsActive);
			Frames.RunSeconds(2.1f);

			Assert.True(menuView.gameObject.activeSelf);
			Assert.Same(scene.MainMenu.transform, scene.Camera.transform.parent);
		}

		[Fact]
		public void SettingsApplyTheChosenVideoSettingsAndSetTheVolume()
		{
			var scene = MenuScene.Build();
			var settingsView = scene.SettingsView;
			Assert.False(settingsView.gameObject.activeSelf);

			scene.MenuView.SettingsButton.onClick.Invoke();
			Assert.True(settingsView.gameObject.activeSelf);
			Assert.False(scene.MenuView.CampaignButton.gameObject.activeSelf);

			settingsView.PrevQualityButton.onClick.Invoke();
			settingsView.NextFullScreenButton.onClick.Invoke();
			// The arrow buttons only change the choice: the level is still 3 here, and it becomes
			// 2 only after Apply.
			Assert.Equal(3, QualitySettings.GetQualityLevel());
			settingsView.ApplyButton.onClick.Invoke();
			// The first apply switches the display: the smallest size, then the chosen one.
			Frames.RunSeconds(0.2f);

			Assert.Equal(2, QualitySettings.GetQualityLevel());
			Assert.True(Screen.fullScreen);
			// The assertions expect a 1280 x 720 display after the apply.
			Assert.Equal(1280, Screen.width);
			Assert.Equal(720, Screen.height);

			settingsView.MusicVolumeSlider.value = 0.25f;
			// One frame passes before the audio manager is expected to report the new slider
			// value.
			Frames.Run(1);
			Assert.Equal(0.25f, CompositionRoot.GetAudioManager().MusicVolume);

			// Back hides the settings and shows the main menu buttons again.
			settingsView.BackButton.onClick.Invoke();
			Assert.False(settingsView.gameObject.activeSelf);
			Assert.True(scene.MenuView.CampaignButton.gameObject.activeSelf);
		}

		[Fact]
		public void SettingsStopAtTheEndsAndApplyAWindowAtEachListedSizeButTheDesktops()
		{
			var listed = Screen.resolutions;
			// Starts windowed at the first listed size, so the selector opens on listed[0] and
			// full screen stays off.
			Screen.SetResolution(listed[0].width, listed[0].height, false);
			var scene = MenuScene.Build();
			var settingsView = scene.SettingsView;
			scene.MenuView.SettingsButton.onClick.Invoke();

			// The test above shows level 3 before any apply, and three presses would pass level 5.
			// The level applied at the end is 5, so the third press stops at the last level,
			// Fantastic.
			settingsView.NextQualityButton.onClick.Invoke();
			settingsView.NextQualityButton.onClick.Invoke();
			settingsView.NextQualityButton.onClick.Invoke();
			// At the first size Prev does nothing, which the first loop pass checks by still
			// expecting listed[0].
			settingsView.PrevResolutionButton.onClick.Invoke();
			Assert.Equal("Fantastic", settingsView.QualityText.text);

			// Windowed at the desktop's own size, the last and largest, is not applied: the next
			// size down is.
			for (var i = 0; i < listed.Length; i++)
			{
				Assert.Equal(listed[i].width + " x " + listed[i].height, settingsView.ResolutionText.text);
				settingsView.ApplyButton.onClick.Invoke();
				Frames.RunSeconds(0.2f);
				// With four sizes, passes 0 to 2 apply listed[i], and pass 3 applies listed[2] in
				// place of the desktop's listed[3].
				var applied = listed[Math.Min(i, listed.Length - 2)];
				Assert.Equal(applied.width + " x " + applied.height, settingsView.ResolutionText.text);
				Assert.Equal(applied.width, Screen.width);
				Assert.Equal(applied.height, Screen.height);
				settingsView.NextResolutionButton.onClick.Invoke();
			}
			// No full-screen button was pressed, so the windowed mode set before the build holds
			// through every apply.
			Assert.False(Screen.fullScreen);
			Assert.Equal(5, QualitySettings.GetQualityLevel());
		}

		[Fact]
		public void DebugToggleSetsAllMissionsUnlockedAndIntroAndExitLeave()
		{
			var configuration = CompositionRoot.GetConfiguration();
			// Set before the build so the checkmark starts shown.
			configuration.AllMissionsUnlocked = true;
			var scene = MenuScene.Build();
			var menuView = scene.MenuView;
			Assert.True(menuView.DebugCheckmark.activeSelf);

			// Each press flips both the configuration flag and the checkmark.
			menuView.DebugButton.onClick.Invoke();
			Assert.False(configuration.AllMissionsUnlocked);
			Assert.False(menuView.DebugCheckmark.activeSelf);
			menuView.DebugButton.onClick.Invoke();
			Assert.True(configuration.AllMissionsUnlocked);

			menuView.ExitButton.onClick.Invoke();
			// Exit is checked through Application.HasQuit, and Intro by the loaded level's name.
			Assert.True(Application.HasQuit);

			menuView.IntroButton.onClick.Invoke();
			Assert.Equal("Intro", Application.loadedLevelName);
		}
	}
}
