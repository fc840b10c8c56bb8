/*
 * Plays the BreakingCages mission in a scene built by MissionScene: a marine hero, a captive
 * marine behind doors near each of two capture scanners, reinforcements, a command center and
 * three bonus containers. Each test runs the opening, then moves the hero or hits a unit, clicks
 * the dialog that ends the mission and checks which mission and scene the game moved to. Capturing
 * both scanners wins, and the hero's death followed by a restart reloads this mission.
 */
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class BreakingCagesTests
	{
		/// <summary>
		/// The hero's position decides which scanner is being captured, and its death is the defeat
		/// case.
		/// </summary>
		Marine MarineHero;
		/// <summary>
		/// It starts Neutral and turns Player once the north scanner is captured.
		/// </summary>
		Marine NorthCaptive;
		/// <summary>
		/// This is checked to be switched off after the north capture.
		/// </summary>
		GameObject NorthDoors;
		CaptureRadar NorthScanner;
		CaptureRadar SouthScanner;
		BreakingCages Mission;

		public BreakingCagesTests()
		{
			// xUnit builds a new instance for each test, so every test begins with Frames.Reset
			// and builds its own scene.
			Frames.Reset();
			MarineHero = MissionScene.Marine(0, 0);
			NorthCaptive = MissionScene.Marine(-50, 60);
			NorthDoors = Doors();
			NorthScanner = MissionScene.Marker<CaptureRadar>(-50, 50);
			SouthScanner = MissionScene.Marker<CaptureRadar>(50, -50);
			var commandCenter = MissionScene.Unit<CommandCenter>(0, -10);
			Mission = MissionScene.Mission<BreakingCages>(m => {
				m.CommandCenter = commandCenter;
				m.MMarineHeroGroup = MissionScene.Group(MarineHero);
				m.MBazookaHeroGroup = MissionScene.Group(MissionScene.Unit<BazookaHero>(2, 0));
				m.MPlayerBaseGroup = MissionScene.Group(commandCenter);
				m.NorthWestScanner = NorthScanner;
				m.SouthEastScanner = SouthScanner;
				m.NorthWestDoors = NorthDoors;
				m.SouthEastDoors = Doors();
				m.MNorthWestMarines = MissionScene.Group(NorthCaptive);
				m.MSouthEastMarines = MissionScene.Group(MissionScene.Marine(50, -60));
				m.MNorthWestReinforcement = MissionScene.Group(MissionScene.Marine(-60, 50));
				m.MSouthEastReinforcement = MissionScene.Group(MissionScene.Marine(60, -50));
				m.BlueBonusContainer = MissionScene.Container<BlueBonusContainer>(20, 20);
				m.GreenBonusContainer = MissionScene.Container<GreenBonusContainer>(-20, 20);
				m.OrangeBonusContainer = MissionScene.Container<OrangeBonusContainer>(20, -20);
			});
		}

		/// <summary>
		/// A doors object with an ObstacleStatic child; the test only checks whether the north one
		/// is switched off.
		/// </summary>
		static GameObject Doors()
		{
			var doors = new GameObject("Doors");
			new GameObject("Obstacle").AddComponent<ObstacleStatic>().transform.SetParent(doors.transform, false);
			return doors;
		}

		[Fact]
		public void CapturingBothScannersFreesTheCaptivesAndWins()
		{
			// The 15 seconds let the opening play out, and the captive is still Neutral at the end
			// of them.
			Frames.RunSeconds(15);
			Assert.Equal(Fractions.Neutral, NorthCaptive.Fraction);

			// The hero captures one scanner, then the other.
			MarineHero.transform.position = NorthScanner.transform.position;
			// One second on the north scanner is enough for the captive to join the Player and for
			// its doors to go off.
			Frames.RunSeconds(1);
			Assert.Equal(Fractions.Player, NorthCaptive.Fraction);
			Assert.False(NorthDoors.activeSelf);

			MarineHero.transform.position = SouthScanner.transform.position;
			Frames.RunSeconds(15);
			// After the 15 seconds on the south scanner the VictoryDialogBox must be in the dialog
			// panel, or this click finds nothing; the 2 seconds after it let the click take effect
			// before the check.
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.BreakingCages);
		}

		// The first rescue's dialog is waiting, then fading, as the second rescue's starts.
		[Theory]
		[InlineData(1.5f)]
		[InlineData(4.8f)]
		public void CapturingTheSecondScannerWhileTheFirstRescueIsTalkedAboutStillWins(float gap)
		{
			Frames.RunSeconds(15);
			MarineHero.transform.position = NorthScanner.transform.position;
			// With a gap of 1.5 or 4.8 seconds the hero leaves the north scanner before that
			// rescue's dialog has ended.
			Frames.RunSeconds(gap);
			MarineHero.transform.position = SouthScanner.transform.position;
			Frames.RunSeconds(15);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.BreakingCages);
		}

		[Fact]
		public void TheMarineHerosDeathIsADefeat()
		{
			Frames.RunSeconds(15);
			MarineHero.TakeHit(1000);
			Frames.RunSeconds(15);
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.BreakingCages);
		}
	}
}
