/*
 * Checks choosing a mission on PC, through MenuScene with arrow keys and list clicks, and on
 * Android, through a hand-built globe scene with touches. The head mission, its just-unlocked
 * flag, LastPlayedMission and the AllMissionsUnlocked setting are set before each build. Together
 * they decide which missions are listed, which one is selected first, and whether Start loads a
 * level.
 */
using System;
using System.Linq;
using Mars;
using Mars.Mission;
using Mars.Planets;
using Mars.UI;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class MissionSelectionTests
	{
		/// <summary>
		/// Taken after Frames.Reset in the constructor, so every test sets its state on a freshly
		/// reset game.
		/// </summary>
		private readonly IGame Game;

		public MissionSelectionTests()
		{
			Frames.Reset();
			Game = CompositionRoot.GetGame();
		}

		private static void Press(KeyCode key)
		{
			// The key is held for one frame and released for the next, so each call gives exactly
			// one press.
			Input.SetKey(key, true);
			Frames.Run(1);
			Input.SetKey(key, false);
			Frames.Run(1);
		}

		private static void Click(MenuScene scene, Missions mission)
		{
			// Single throws when the mission has no entry, so clicking an unlisted mission fails
			// the test.
			scene.SelectorView.GetComponentsInChildren<MissionScrollItem>(true).Single(item => item.Mission == mission).Click();
		}

		[Fact]
		public void KeysAndClicksSelectAMissionAndStartLoadsIt()
		{
			Game.HeadMission = new HeadMission(Missions.WarBegins, false);
			var scene = MenuScene.Build();
			scene.OpenMissionSelector();

			// Missions are listed up to the head mission WarBegins, and the list opens on
			// Tutorial.
			Assert.Equal(new[] { Missions.Tutorial, Missions.AlmostReady, Missions.WarBegins }, scene.Listed);
			Assert.Equal(Missions.Tutorial, scene.ActiveMarker);

			Press(KeyCode.DownArrow);
			Assert.Equal(Missions.AlmostReady, scene.ActiveMarker);
			Press(KeyCode.DownArrow);
			// From AlmostReady, one press reaches WarBegins and the next finds no later entry, so
			// the selection stays there.
			Press(KeyCode.DownArrow);
			Assert.Equal(Missions.WarBegins, scene.ActiveMarker);
			Press(KeyCode.UpArrow);
			Assert.Equal(Missions.AlmostReady, scene.ActiveMarker);
			Click(scene, Missions.Tutorial);
			Assert.Equal(Missions.Tutorial, scene.ActiveMarker);
			Click(scene, Missions.WarBegins);
			Assert.Equal(Missions.WarBegins, scene.ActiveMarker);

			// The orbit movement turns the rig to the marker's pivot.
			Frames.RunSeconds(5f);
			var eulers = scene.MarkerPivots[(int)Missions.WarBegins].rotation.eulerAngles;
			// The WarBegins pivot was built as Euler(10 + value, 20 * value, 0); the rig's angles
			// must land within 0.1 degree of it.
			Assert.InRange(scene.HorizontalMover.AngleY, eulers.y - 0.1f, eulers.y + 0.1f);
			Assert.InRange(scene.VerticalMover.AngleX, eulers.x - 0.1f, eulers.x + 0.1f);

			Assert.True(scene.SelectorView.StartButton.gameObject.activeSelf);
			scene.SelectorView.StartButton.onClick.Invoke();
			// Start hides both Start and Back.
			Assert.False(scene.SelectorView.StartButton.gameObject.activeSelf);
			Assert.False(scene.SelectorView.BackButton.gameObject.activeSelf);
			Frames.RunSeconds(0.5f);
			Assert.Equal("", Application.loadedLevelName);

			// The level loads between 0.5 s and 1.1 s after Start, and WarBegins is then recorded
			// as the last played mission.
			Frames.RunSeconds(0.6f);
			Assert.Equal("WarBegins", Application.loadedLevelName);
			Assert.Equal(Missions.WarBegins, Game.LastPlayedMission);
		}

		[Fact]
		public void AllMissionsUnlockedListsEveryMissionButStartRefusesTheLaterOnes()
		{
			CompositionRoot.GetConfiguration().AllMissionsUnlocked = true;
			Game.LastPlayedMission = Missions.FarewellOurBrother;
			var scene = MenuScene.Build();
			scene.OpenMissionSelector();

			// With every mission unlocked, all 16 are listed, and the selection opens on the last
			// played mission with Start shown.
			Assert.Equal(16, scene.Listed.Length);
			Assert.True(scene.SelectorView.StartButton.gameObject.activeSelf);

			Press(KeyCode.DownArrow);
			Assert.Equal(Missions.DesertGhost, scene.ActiveMarker);
			// The mission after FarewellOurBrother is listed but hides Start. Pressing Start
			// anyway loads nothing, keeps the last played mission and leaves Back shown.
			Assert.False(scene.SelectorView.StartButton.gameObject.activeSelf);

			scene.SelectorView.StartButton.onClick.Invoke();
			Frames.RunSeconds(2f);
			Assert.Equal("", Application.loadedLevelName);
			Assert.Equal(Missions.FarewellOurBrother, Game.LastPlayedMission);
			Assert.True(scene.SelectorView.BackButton.gameObject.activeSelf);
		}

		[Fact]
		public void AJustUnlockedMissionIsAddedAsANewEntryAndSelected()
		{
			Game.LastPlayedMission = Missions.AlmostReady;
			Game.HeadMission = new HeadMission(Missions.WarBegins, true);
			var scene = MenuScene.Build();
			scene.OpenMissionSelector();

			// A just-unlocked head mission is missing at first, and the selection opens on the
			// last played mission.
			Assert.Equal(new[] { Missions.Tutorial, Missions.AlmostReady }, scene.Listed);
			Assert.Equal(Missions.AlmostReady, scene.ActiveMarker);

			Frames.RunSeconds(1f);
			// After a second the new entry is appended and selected.
			Assert.Equal(new[] { Missions.Tutorial, Missions.AlmostReady, Missions.WarBegins }, scene.Listed);
			Assert.Equal(Missions.WarBegins, scene.ActiveMarker);
		}

		/// <summary>
		/// The mobile build's campaign scene: the planet rig that the orbit movement turns, a marker per
		/// mission on its pivot, the camera, and the globe selector with its presenter.
		/// </summary>
		[Fact]
		public void OnAndroidTheGlobeSelectorListsTheUnlockedMissionsATouchSelectsOneAndStartLoadsIt()
		{
			// Set before any object is built, so the views are made for Android.
			Application.platform = RuntimePlatform.Android;
			Game.HeadMission = new HeadMission(Missions.AlmostReady, false);
			var orbit = new GameObject("Orbit").AddComponent<PlanetHorizontalMover>();
			new GameObject("Tilt").AddComponent<PlanetVerticalMover>().transform.SetParent(orbit.transform, false);
			var markers = new GameObject("Markers").AddComponent<MissionMarkers>();
			foreach (Missions mission in Enum.GetValues(typeof(Missions)))
			{
				var pivot = new GameObject(mission + "Pivot").transform;
				pivot.SetParent(markers.transform, false);
				// Unlike MenuScene, every pivot shares the same pitch of 10 degrees.
				pivot.rotation = Quaternion.Euler(10f, 20f * (int)mission, 0f);
				var marker = new GameObject(mission + "Marker");
				marker.transform.SetParent(pivot, false);
				marker.AddComponent<MissionMarker>().Mission = mission;
			}
			new GameObject("OrbitMovement").AddComponent<OrbitMovement>();
			new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			var selector = new GameObject("Canvas", typeof(RectTransform));
			selector.AddComponent<MissionSelector>();
			selector.AddComponent<MissionSelectorPresenter>();
			Frames.Run(1);

			// The locked WarBegins has no entry to touch.
			var view = selector.GetComponentInChildren<HorizontalMissionSelectorView>();
			var items = view.GetComponentsInChildren<MissionScrollItem>(true);
			// The head mission AlmostReady, not just unlocked, lists Tutorial and AlmostReady
			// only.
			Assert.Equal(new[] { Missions.Tutorial, Missions.AlmostReady }, items.Select(item => item.Mission));

			items[1].Click();
			Assert.Equal(Missions.AlmostReady, UnityEngine.Object.FindObjectsOfType<MissionMarker>().Single().Mission);
			// The selection is seen both in the single remaining marker and in the mission's long
			// name in the info view.
			Assert.Equal(CompositionRoot.GetMissionNames().GetLong(Missions.AlmostReady), view.MissionInfoView.MissionNameText.text);

			view.StartButton.onClick.Invoke();
			// The level loads within 1.1 s of Start.
			Frames.RunSeconds(1.1f);
			Assert.Equal("AlmostReady", Application.loadedLevelName);
			Assert.Equal(Missions.AlmostReady, Game.LastPlayedMission);
		}

		[Fact]
		public void OnAndroidAMissionsHudAndPauseMenuAreTheAndroidViews()
		{
			Application.platform = RuntimePlatform.Android;
			var presenter = new GameObject("Mission").AddComponent<TestMission>().GetComponent<BaseMissionPresenter>();
			Frames.Run(1);

			var hud = (HUDView)presenter.HUDView;
			var pauseMenu = (PauseMenuView)presenter.PauseMenuView;
			// The HUD's name shows it was cloned; the pause menu is cast to PauseMenuView, not to
			// the PC view.
			Assert.Equal("HUDView(Clone)", hud.name);
			hud.PauseButton.onClick.Invoke();
			Assert.True(pauseMenu.gameObject.activeSelf);
			pauseMenu.ResumeButton.onClick.Invoke();
			Assert.Equal(1, Time.timeScale);
			Assert.True(hud.gameObject.activeSelf);
		}
	}
}
