/*
 * Plays WinterFinal with its presenter type and all four heroes near the origin. It checks that
 * destroying the alien transport wins and that the marine hero's death loses when Menu is chosen.
 * The transport starts at (80, 80), and its three target markers lead step by step toward the
 * origin at (60, 60), (30, 30) and (0, 0). ReadDialogs(15) moves the mission past its dialogs
 * before and after each decisive hit.
 */
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class WinterFinalTests
	{
		Marine MarineHero;
		AlienTransport Transport;
		WinterFinal Mission;

		public WinterFinalTests()
		{
			Frames.Reset();
			MarineHero = MissionScene.Marine(0, 0);
			Transport = MissionScene.Unit<AlienTransport>(80, 80);
			Mission = MissionScene.Mission<WinterFinal>(m => {
				m.PlayerBaseGroup = MissionScene.OldGroup(MissionScene.Unit<CommandCenter>(0, -10));
				m.MarineHeroGroup = MissionScene.OldGroup(MarineHero);
				m.TankHeroGroup = MissionScene.OldGroup(MissionScene.Unit<TankHero>(4, 0));
				m.MechHeroGroup = MissionScene.OldGroup(MissionScene.Unit<MechHero>(6, 0));
				m.HelicopterHeroGroup = MissionScene.OldGroup(MissionScene.Unit<HelicopterHero>(8, 0));
				m.AlienTransportGroup = MissionScene.OldGroup(Transport);
				// The targets run from near the transport's start to the origin, where the marine
				// hero stands.
				m.TransportTarget1 = MissionScene.Marker<DestinationMarker>(60, 60);
				m.TransportTarget2 = MissionScene.Marker<DestinationMarker>(30, 30);
				m.TransportTarget3 = MissionScene.Marker<DestinationMarker>(0, 0);
				// A bare EndlessSpawner on its own GameObject fills the transport spawner
				// reference.
				m.AlienTransportSpawner = new GameObject("TransportSpawner").AddComponent<EndlessSpawner>();
				m.BlueBonusContainer = MissionScene.Container<BlueBonusContainer>(20, 20);
				m.GreenBonusContainer = MissionScene.Container<GreenBonusContainer>(-20, 20);
				m.OrangeBonusContainer = MissionScene.Container<OrangeBonusContainer>(20, -20);
			}, typeof(WinterFinalPresenter));
		}

		[Fact]
		public void DestroyingTheAlienTransportWins()
		{
			MissionScene.ReadDialogs(15);
			// The transport is hit only after 15 dialogs, so the mission's opening has already
			// run.
			Transport.TakeHit(1000);
			MissionScene.ReadDialogs(15);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.WinterFinal);
		}

		[Fact]
		public void TheMarineHerosDeathIsADefeat()
		{
			MissionScene.ReadDialogs(15);
			MarineHero.TakeHit(1000);
			MissionScene.ReadDialogs(15);
			// Menu is the choice that AssertLost expects, as opposed to Restart.
			MissionScene.ClickDefeat(DefeatResult.Menu);
			Frames.RunSeconds(2);

			MissionScene.AssertLost(Missions.WinterFinal);
		}
	}
}
