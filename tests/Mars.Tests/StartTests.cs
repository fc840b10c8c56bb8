/*
 * Checks the start-up components: Starter on first play and on later plays, and the StartScene
 * timer that loads the main menu. Each test resets frames, then adds components to fresh
 * GameObjects and reads Unity's quality, screen and level state.
 */
using Mars;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class StartTests
	{
		public StartTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void StarterSetsTheBestQualityOnFirstPlayAndLoadsTheMainMenu()
		{
			// Quality is set to 3 beforehand, so a change to the last level proves that Starter
			// overwrote it on first play.
			QualitySettings.SetQualityLevel(3);
			new GameObject("Start").AddComponent<Starter>();

			Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.GetQualityLevel());
			Assert.True(Screen.fullScreen);
			// The largest resolution the screen lists.
			Assert.Equal(1920, Screen.width);
			Assert.Equal("MainMenuPC", Application.loadedLevelName);
		}

		[Fact]
		public void StarterLeavesTheQualityAloneAfterTheFirstPlay()
		{
			// The first Starter uses up the first play. The quality set to 3 afterwards must
			// survive the second Starter.
			new GameObject("Start").AddComponent<Starter>();
			QualitySettings.SetQualityLevel(3);
			new GameObject("Start").AddComponent<Starter>();

			Assert.Equal(3, QualitySettings.GetQualityLevel());
			Assert.Equal("MainMenuPC", Application.loadedLevelName);
		}

		[Fact]
		public void StartSceneLoadsTheMainMenuAfterFourSeconds()
		{
			new GameObject("Start").AddComponent<StartScene>();

			Frames.RunSeconds(3.9f);
			// The level name is empty at 3.9 s and is MainMenuPC at 4.1 s, which brackets the
			// four-second load.
			Assert.Equal("", Application.loadedLevelName);
			Frames.RunSeconds(0.2f);
			Assert.Equal("MainMenuPC", Application.loadedLevelName);
		}
	}
}
