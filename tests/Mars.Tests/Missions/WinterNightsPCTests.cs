/*
 * Plays the PC variant of WinterNights with its presenter type. It checks that karmium exceeds
 * 3000 after the opening dialogs, that destroying the alien factory wins, and that the marine
 * hero's death loses. The four base markers sit at the corners (±80, ±80), and the first coincides
 * with the alien factory at (80, 80). The heroes, base and bonus containers are placed as in
 * WinterFinal.
 */
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class WinterNightsPCTests
	{
		Marine MarineHero;
		AlienFactory AlienBase;
		WinterNightsPC Mission;

		public WinterNightsPCTests()
		{
			Frames.Reset();
			MarineHero = MissionScene.Marine(0, 0);
			AlienBase = MissionScene.Unit<AlienFactory>(80, 80);
			Mission = MissionScene.Mission<WinterNightsPC>(m => {
				m.PlayerBaseGroup = MissionScene.OldGroup(MissionScene.Unit<CommandCenter>(0, -10));
				m.MarineHeroGroup = MissionScene.OldGroup(MarineHero);
				m.TankHeroGroup = MissionScene.OldGroup(MissionScene.Unit<TankHero>(4, 0));
				m.MechHeroGroup = MissionScene.OldGroup(MissionScene.Unit<MechHero>(6, 0));
				m.HelicopterHeroGroup = MissionScene.OldGroup(MissionScene.Unit<HelicopterHero>(8, 0));
				m.AlienBaseGroup = MissionScene.OldGroup(AlienBase);
				// Only the first marker matches the alien base's position. The other three mirror
				// it across the axes.
				m.AlienBaseMarker1 = MissionScene.Marker<DestinationMarker>(80, 80);
				m.AlienBaseMarker2 = MissionScene.Marker<DestinationMarker>(-80, 80);
				m.AlienBaseMarker3 = MissionScene.Marker<DestinationMarker>(80, -80);
				m.AlienBaseMarker4 = MissionScene.Marker<DestinationMarker>(-80, -80);
				m.BlueBonusContainer = MissionScene.Container<BlueBonusContainer>(20, 20);
				m.GreenBonusContainer = MissionScene.Container<GreenBonusContainer>(-20, 20);
				m.OrangeBonusContainer = MissionScene.Container<OrangeBonusContainer>(20, -20);
			}, typeof(WinterNightsPresenterPC));
		}

		[Fact]
		public void DestroyingTheAlienBaseWins()
		{
			MissionScene.ReadDialogs(30);
			// Karmium above 3000 after 30 dialogs is the economy check made before the decisive
			// hit.
			Assert.True(Mission.Karmium > 3000);

			AlienBase.TakeHit(1000);
			MissionScene.ReadDialogs(15);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			// The PC mission is recorded under Missions.WinterNights, not under a separate PC
			// entry.
			MissionScene.AssertWon(Missions.WinterNights);
		}

		[Fact]
		public void TheMarineHerosDeathIsADefeat()
		{
			MissionScene.ReadDialogs(30);
			MarineHero.TakeHit(1000);
			MissionScene.ReadDialogs(15);
			MissionScene.ClickDefeat(DefeatResult.Menu);
			Frames.RunSeconds(2);

			MissionScene.AssertLost(Missions.WinterNights);
		}
	}
}
