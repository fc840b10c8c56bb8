/*
 * Plays WildWestRingleader with its presenter type passed to MissionScene.Mission. It checks that
 * the Leader appears only after both the green and the blue container are reached, that his death
 * wins, and that the hero's death loses when Menu is chosen. Groups here are built with OldGroup,
 * and MissionScene.ReadDialogs advances the mission between actions in place of timed waits. A
 * PingPongRouterApex added to the mission's object carries a route between (80, 80) and (40, 40).
 */
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class WildWestRingleaderTests
	{
		Marine MarineHero;
		Leader Leader;
		GreenBonusContainer GreenContainer;
		BlueBonusContainer BlueContainer;
		WildWestRingleader Mission;

		public WildWestRingleaderTests()
		{
			Frames.Reset();
			MarineHero = MissionScene.Marine(0, 0);
			Leader = MissionScene.Unit<Leader>(80, 80);
			GreenContainer = MissionScene.Container<GreenBonusContainer>(-20, 20);
			BlueContainer = MissionScene.Container<BlueBonusContainer>(20, 20);
			Mission = MissionScene.Mission<WildWestRingleader>(m => {
				// The router is added to the mission's own GameObject inside the setup lambda,
				// with a route from the Leader's spot at (80, 80) toward (40, 40).
				m.gameObject.AddComponent<PingPongRouterApex>().ApexRoute = MissionScene.Route(80, 80, 40, 40);
				m.PlayerBaseGroup = MissionScene.OldGroup(MissionScene.Unit<CommandCenter>(0, -10));
				m.MarineHeroGroup = MissionScene.OldGroup(MarineHero);
				m.HelicopterHeroGroup = MissionScene.OldGroup(MissionScene.Unit<HelicopterHero>(8, 0));
				m.LeaderGroup = MissionScene.OldGroup(Leader);
				m.AlienFactoryGroup = MissionScene.OldGroup(MissionScene.Unit<AlienFactory>(90, 90));
				m.DynoTarget = MissionScene.Marker<DestinationMarker>(0, 0);
				m.GreenBonusContainer = GreenContainer;
				m.BlueBonusContainer = BlueContainer;
				m.OrangeBonusContainer = MissionScene.Container<OrangeBonusContainer>(20, -20);
			}, typeof(WildWestRingleaderPresenter));
		}

		[Fact]
		public void TheContainersBringTheLeaderAndHisDeathWins()
		{
			MissionScene.ReadDialogs(5);
			// The Leader is already in the scene but stays inactive until the containers are
			// collected.
			Assert.False(Leader.gameObject.activeSelf);

			// Moving the hero onto a container's position stands for reaching it, with no walk
			// needed.
			MarineHero.transform.position = GreenContainer.transform.position;
			MissionScene.ReadDialogs(5);
			MarineHero.transform.position = BlueContainer.transform.position;
			MissionScene.ReadDialogs(5);
			// Only after both containers is the Leader active.
			Assert.True(Leader.gameObject.activeSelf);

			Leader.TakeHit(1000);
			MissionScene.ReadDialogs(10);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.WildWestRingleader);
		}

		[Fact]
		public void TheMarineHerosDeathIsADefeat()
		{
			MissionScene.ReadDialogs(5);
			MarineHero.TakeHit(1000);
			MissionScene.ReadDialogs(10);
			// Menu, unlike Restart in other tests, leaves the mission recorded as lost, which
			// AssertLost checks.
			MissionScene.ClickDefeat(DefeatResult.Menu);
			Frames.RunSeconds(2);

			MissionScene.AssertLost(Missions.WildWestRingleader);
		}
	}
}
