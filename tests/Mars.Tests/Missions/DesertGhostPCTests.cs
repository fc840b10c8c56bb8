/*
 * Plays DesertGhostPC with three ghost groups, an alien transport, three dinosaur groups, an alien
 * wall and three bonus containers, placed with MissionScene. The orange container, the trap radar
 * and the dinosaur trigger all stand at (80, 80), so moving the hero there once sets off the trap
 * and reaches the container. The win test checks that the second ghost and the first dinosaur stay
 * off at first and that the dinosaur wakes at the trap; the other test kills the hero and restarts
 * the mission from the defeat dialog.
 */
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class DesertGhostPCTests
	{
		Marine MarineHero;
		/// <summary>
		/// Kept to check that the second ghost group is still switched off after the opening.
		/// </summary>
		Ghost Ghost2;
		/// <summary>
		/// The first dinosaur group's unit, checked off before the trap and on after it.
		/// </summary>
		Dyno Dyno;
		OrangeBonusContainer OrangeContainer;
		DesertGhostPC Mission;

		public DesertGhostPCTests()
		{
			Frames.Reset();
			MarineHero = MissionScene.Marine(0, 0);
			Ghost2 = MissionScene.Unit<Ghost>(60, 0);
			Dyno = MissionScene.Unit<Dyno>(90, 90);
			OrangeContainer = MissionScene.Container<OrangeBonusContainer>(80, 80);
			// The blue and green containers are only put in the scene; the mission gets no field
			// pointing to them.
			MissionScene.Container<BlueBonusContainer>(20, 20);
			MissionScene.Container<GreenBonusContainer>(-20, 20);
			// The trap shares its position with the orange container and with DynoTrigger below.
			var trap = MissionScene.Marker<AlienTrapRadar>(80, 80);
			Mission = MissionScene.Mission<DesertGhostPC>(m => {
				m.MMarineHeroGroup = MissionScene.Group(MarineHero);
				m.MHelicopterHeroGroup = MissionScene.Group(MissionScene.Unit<HelicopterHero>(2, 0));
				m.MPlayerBaseGroup = MissionScene.Group(MissionScene.Unit<CommandCenter>(0, -10));
				m.PlayerBaseMarker = MissionScene.Marker<DestinationMarker>(0, -10);
				m.MAlienTransport = MissionScene.Group(MissionScene.Unit<AlienTransport>(50, 50));
				m.AlienTransportShowPoint = MissionScene.Marker<DestinationMarker>(40, 40);
				m.AlienTransportHidePoint = MissionScene.Marker<DestinationMarker>(100, 100);
				m.MAlienGhost1 = MissionScene.Group(MissionScene.Unit<Ghost>(30, 0));
				m.MAlienGhost2 = MissionScene.Group(Ghost2);
				m.MAlienGhost3 = MissionScene.Group(MissionScene.Unit<Ghost>(90, 0));
				m.GreenContainerMarker = MissionScene.Marker<DestinationMarker>(-20, 20);
				m.BlueContainerMarker = MissionScene.Marker<DestinationMarker>(20, 20);
				m.OrangeContainerMarker = MissionScene.Marker<DestinationMarker>(80, 80);
				m.AlienMechMarker = MissionScene.Marker<DestinationMarker>(30, 0);
				// The three mech points are the same spots as the three ghosts, at (30, 0), (60,
				// 0) and (90, 0).
				m.MechPoint1 = MissionScene.Marker<DestinationMarker>(30, 0);
				m.MechPoint2 = MissionScene.Marker<DestinationMarker>(60, 0);
				m.MechPoint3 = MissionScene.Marker<DestinationMarker>(90, 0);
				m.DynoTrigger = MissionScene.Marker<BonusRadar>(80, 80);
				m.MDynoGroup01 = MissionScene.Group(Dyno);
				m.MDynoGroup02 = MissionScene.Group(MissionScene.Unit<Dyno>(95, 90));
				m.MDynoGroup03 = MissionScene.Group(MissionScene.Unit<Dyno>(90, 95));
				m.MAlienWallGroup = MissionScene.Group(MissionScene.Unit<AlienWall>(70, 70));
				m.TrapRadar = trap;
			});
		}

		[Fact]
		public void TakingTheOrangeContainerWins()
		{
			Frames.RunSeconds(20);
			// The reinforcements wait hidden until the hunt calls them.
			Assert.False(Ghost2.gameObject.activeSelf);
			Assert.False(Dyno.gameObject.activeSelf);

			// Stepping into the trap wakes the dinosaurs; the container is taken.
			MarineHero.transform.position = OrangeContainer.transform.position;
			Frames.RunSeconds(1);
			// Within one second of the hero reaching (80, 80) the first dinosaur is active.
			Assert.True(Dyno.gameObject.activeSelf);
			// The 40 seconds leave time for the container to be taken and the victory dialog to
			// appear before it is clicked.
			Frames.RunSeconds(40);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.DesertGhost);
		}

		[Fact]
		public void TheMarineHerosDeathIsADefeat()
		{
			Frames.RunSeconds(20);
			// The hit comes only after 20 seconds, so it falls after the opening has run.
			MarineHero.TakeHit(1000);
			Frames.RunSeconds(15);
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.DesertGhost);
		}
	}
}
