/*
 * Checks the mission base class through two small subclasses of TestMission. One mines, runs a 10
 * s timer and loses when the time runs out; the other wins through the victory dialog. Each test
 * adds a mission to a new GameObject and steps frames, often 0.25 s each. It presses HUD and pause
 * menu buttons, then reads karmium, the HUD texts, Time.timeScale, the loaded level name and the
 * game's head mission.
 */
using Evtebex.Async;
using Mars.Mission;
using Mars.UI;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class MissionFrameworkTests
	{
		/// <summary>
		/// The sandbox mission wired as the campaign's missions wire themselves in Run: mining and
		/// the timer start, and running out of time ends in a defeat.
		/// </summary>
		class TimedTestMission : TestMission
		{
			/// <summary>
			/// Ten seconds, which the first test counts down to 00:07 and then to a defeat.
			/// </summary>
			protected override float TimeLimit
			{
				get { return 10; }
			}

			public override void Run()
			{
				base.Run();
				StartKarmiumMining();
				StartTimer();
				// The callback runs only once the timer ends; with Restart, the tests see
				// SkipBriefing set and "Tutorial" loaded.
				WaitForTimeEnd().Done(() => Defeat(DefeatResult.Restart));
			}

			public void Stop()
			{
				// Exposes the protected StopMission so a test can stop the mission mid-run.
				StopMission();
			}
		}

		/// <summary>
		/// Ends as the missions end after their victory chain: the victory dialog made by the view
		/// factory, then Win.
		/// </summary>
		class WinningTestMission : TestMission
		{
			public override void Run()
			{
				base.Run();
				var box = CompositionRoot.GetViewFactory().CreateVictoryDialogBox(MissionUIRoot.DialogPanel);
				// Win waits until the dialog has been clicked and hidden, which is why the test
				// waits a second after pressing Continue.
				box.Show().Then(box.WaitForClick).Then(box.Hide).Done(Win);
			}
		}

		public MissionFrameworkTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void TestMissionRunsMinesKarmiumPausesThroughTheHudAndIsLostWhenTheTimeRunsOut()
		{
			var ran = false;
			var mission = new GameObject("Mission").AddComponent<TimedTestMission>();
			// Subscribed before any frame runs, because Ran is already seen as raised after the
			// first frame.
			mission.Ran += () => ran = true;
			var presenter = mission.GetComponent<BaseMissionPresenter>();
			var hud = (HUDView)presenter.HUDView;
			var pauseMenu = (PauseMenuViewPC)presenter.PauseMenuView;

			// This 0.25 s frame plus the three seconds below make 3.25 s. That leaves 6.75 s,
			// shown as 00:07, while three whole seconds of mining add 30.
			Frames.Run(1, 0.25f);
			Assert.True(ran);
			Assert.True(mission.IsStarted);
			Assert.Equal(5000, mission.Karmium);

			// Ten every second.
			Frames.RunSeconds(3, 0.25f);
			Assert.Equal(5030, mission.Karmium);
			Assert.Equal("5030", hud.KarmiumText.text);
			Assert.Equal("00:07", hud.TimeText.text);

			hud.PauseButton.onClick.Invoke();
			// Pausing stops time and swaps the HUD for the pause menu.
			Assert.Equal(0, Time.timeScale);
			Assert.False(hud.gameObject.activeSelf);
			Assert.True(pauseMenu.gameObject.activeSelf);
			// Twenty paused seconds, twice the limit, add no karmium and load no level.
			Frames.RunSeconds(20, 0.25f);
			Assert.Equal(5030, mission.Karmium);
			Assert.Equal("", Application.loadedLevelName);

			pauseMenu.ResumeButton.onClick.Invoke();
			Assert.Equal(1, Time.timeScale);
			Assert.True(hud.gameObject.activeSelf);
			Frames.RunSeconds(2, 0.25f);
			// Two more seconds add 20, bringing the running time to 5.25 s.
			Assert.Equal(5050, mission.Karmium);

			// 4.75 s were left; the defeat asks for a restart without the briefing.
			Frames.RunSeconds(4.5f, 0.25f);
			Assert.Equal("", Application.loadedLevelName);
			// After the 4.5 s, 0.25 s are still left, so no level has loaded; the next half second
			// passes the limit.
			Frames.RunSeconds(0.5f, 0.25f);
			Assert.True(CompositionRoot.GetGame().SkipBriefing);
			Assert.Equal("Tutorial", Application.loadedLevelName);
		}

		[Fact]
		public void WinningThroughTheVictoryDialogUnlocksTheNextMissionAndReturnsToTheCampaign()
		{
			var game = CompositionRoot.GetGame();
			// Set to true so the win can be seen clearing it.
			game.SkipBriefing = true;
			new GameObject("Mission").AddComponent<WinningTestMission>();
			var missionUIRoot = CompositionRoot.GetMissionUIRoot();

			Frames.RunSeconds(2);
			var box = missionUIRoot.DialogPanel.GetComponentInChildren<VictoryDialogBox>();
			// A zero anchored position means the dialog has finished showing within the two
			// seconds.
			Assert.Equal(Vector2.zero, box.GetComponent<RectTransform>().anchoredPosition);
			// Tutorial is the head mission before the win; winning it makes AlmostReady the head
			// mission and marks it just unlocked.
			Assert.Equal(Missions.Tutorial, game.HeadMission.Mission);

			box.ButtonContinue.onClick.Invoke();
			Frames.RunSeconds(1);

			Assert.Equal(Missions.AlmostReady, game.HeadMission.Mission);
			Assert.True(game.HeadMission.JustUnlocked);
			Assert.False(game.SkipBriefing);
			Assert.Equal("CampaignPC", Application.loadedLevelName);
		}

		[Fact]
		public void ExitFromThePauseMenuResumesTheGameAndReturnsToTheCampaign()
		{
			var mission = new GameObject("Mission").AddComponent<TimedTestMission>();
			var presenter = mission.GetComponent<BaseMissionPresenter>();
			Frames.Run(1);

			((HUDView)presenter.HUDView).PauseButton.onClick.Invoke();
			// A full second runs while paused before Exit is pressed, and Exit must still restore
			// the time scale to 1.
			Frames.RunSeconds(1);
			((PauseMenuViewPC)presenter.PauseMenuView).ExitButton.onClick.Invoke();

			Assert.Equal(1, Time.timeScale);
			Assert.Equal("CampaignPC", Application.loadedLevelName);
		}

		[Fact]
		public void TheLevelsMusicPlaysPausesWithTheMenuFollowsTheMusicSliderAndStopsAtTheEnd()
		{
			// The level's scene holds its ambient music beside the mission.
			new GameObject("MissionSound").AddComponent<MissionSound>();
			var mission = new GameObject("Mission").AddComponent<TimedTestMission>();
			var presenter = mission.GetComponent<BaseMissionPresenter>();
			var pauseMenu = (PauseMenuViewPC)presenter.PauseMenuView;
			Frames.Run(1);
			// The music source is looked up only after the first frame.
			var music = Object.FindObjectOfType<MusicAudioSource>().GetComponent<AudioSource>();
			Assert.True(music.isPlaying);

			((HUDView)presenter.HUDView).PauseButton.onClick.Invoke();
			// Pausing stops the music, and the slider in the pause menu's settings still sets its
			// volume while paused.
			Assert.False(music.isPlaying);
			pauseMenu.SettingsButton.onClick.Invoke();
			pauseMenu.GetComponentInChildren<GameSettingsView>().MusicVolumeSlider.value = 0.25f;
			Frames.Run(1);
			Assert.Equal(0.25f, music.volume);
			Frames.RunSeconds(1);
			pauseMenu.ResumeButton.onClick.Invoke();
			// Resuming restarts the music.
			Assert.True(music.isPlaying);

			// The time runs out: the defeat restarts the mission.
			Frames.RunSeconds(10);
			Assert.False(music.isPlaying);
			Assert.Equal("Tutorial", Application.loadedLevelName);
		}

		[Fact]
		public void WinningAMissionBehindTheHeadMissionUnlocksNothing()
		{
			var game = CompositionRoot.GetGame();
			// The test mission restarts into Tutorial, behind this head mission, so winning it
			// must leave WarBegins as head and not just unlocked.
			game.HeadMission = new HeadMission(Missions.WarBegins, false);
			var mission = new GameObject("Mission").AddComponent<TimedTestMission>();
			Frames.Run(1);

			// Called directly without a dialog; the campaign level is expected to load at once.
			mission.Win();

			Assert.Equal(Missions.WarBegins, game.HeadMission.Mission);
			Assert.False(game.HeadMission.JustUnlocked);
			Assert.Equal("CampaignPC", Application.loadedLevelName);
		}

		[Fact]
		public void AStoppedMissionNeitherMinesNorTimesOutAndPausesHoldTheClock()
		{
			var mission = new GameObject("Mission").AddComponent<TimedTestMission>();
			Frames.Run(1, 0.25f);

			// PauseUntil holds the game while its work runs.
			var work = new Deferred();
			var done = false;
			// PauseUntil takes a function that returns the promise, and keeps the time scale at 0
			// until that promise resolves.
			mission.PauseUntil(() => work).Done(() => done = true);
			Frames.RunSeconds(3, 0.25f);
			Assert.Equal(0, Time.timeScale);
			// Three paused seconds add no karmium.
			Assert.Equal(5000, mission.Karmium);
			work.Resolve();
			// done and the time scale are checked without running a frame, so resolving the
			// promise is expected to resume the game at once.
			Assert.True(done);
			Assert.Equal(1, Time.timeScale);

			Frames.RunSeconds(2, 0.25f);
			mission.Stop();
			Frames.RunSeconds(20, 0.25f);
			// Two running seconds gave 5020. Twenty seconds after Stop, well past the 10 s limit,
			// neither mining nor the timeout happened.
			Assert.Equal(5020, mission.Karmium);
			Assert.Equal("", Application.loadedLevelName);

			// Leaving a paused mission starts the next level with the clock running.
			mission.Pause();
			// Defeat from a paused mission is expected to set the time scale back to 1 as it loads
			// CampaignPC.
			mission.Defeat(DefeatResult.Menu);
			Assert.Equal(1, Time.timeScale);
			Assert.Equal("CampaignPC", Application.loadedLevelName);
		}
	}
}
