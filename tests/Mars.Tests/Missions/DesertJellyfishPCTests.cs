/*
 * Plays DesertJellyfishPC: the hero collects the green, blue and orange containers, which opens
 * the barrier, and the mech hero's clone then duels the ghost. The mech and its clone are two
 * separate units at the same spot, and the ghost and the mech each get a RandomizeRouter on the
 * mission's own object with a two-point route. The win test checks that the ghost stays an
 * immortal enemy below half its health until the clone is hit down to a fifth of its own, then
 * expects the win; the other test restarts after the hero dies.
 */
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class DesertJellyfishPCTests
	{
		Marine MarineHero;
		Ghost Ghost;
		MechHero MechHero;
		/// <summary>
		/// A second MechHero at the same spot as the first, handed to the mission as its clone; the
		/// test expects it active after the mech passes the barrier.
		/// </summary>
		MechHero MechHeroClone;
		GreenBonusContainer GreenContainer;
		BlueBonusContainer BlueContainer;
		OrangeBonusContainer OrangeContainer;
		DesertJellyfishPC Mission;

		public DesertJellyfishPCTests()
		{
			Frames.Reset();
			MarineHero = MissionScene.Marine(0, 0);
			Ghost = MissionScene.Unit<Ghost>(90, 90);
			MechHero = MissionScene.Unit<MechHero>(10, 0);
			MechHeroClone = MissionScene.Unit<MechHero>(10, 0);
			GreenContainer = MissionScene.Container<GreenBonusContainer>(-40, 40);
			BlueContainer = MissionScene.Container<BlueBonusContainer>(40, 40);
			OrangeContainer = MissionScene.Container<OrangeBonusContainer>(40, -40);
			Mission = MissionScene.Mission<DesertJellyfishPC>(m => {
				m.Ghost = Ghost;
				m.MechHero = MechHero;
				m.MechHeroClone = MechHeroClone;
				m.GhostGroup = MissionScene.Group(Ghost);
				m.BarrierGroup = MissionScene.Group(MissionScene.Unit<AlienWall>(70, 70));
				m.MechHeroGroup = MissionScene.Group(MechHero);
				m.PlayerBaseGroup = MissionScene.Group(MissionScene.Unit<CommandCenter>(0, -10));
				m.MarineHeroGroup = MissionScene.Group(MarineHero);
				// The three container guards are groups with no units, so nothing guards the
				// containers here.
				m.BlueContainerGuard = MissionScene.Group();
				m.GreenContainerGuard = MissionScene.Group();
				m.OrangeContainerGuard = MissionScene.Group();
				m.BarrierDestination = MissionScene.Marker<DestinationMarker>(60, 60);
				// Both routers sit on the mission's game object, added inside the setup before the
				// mission wakes.
				m.MechRouter = m.gameObject.AddComponent<RandomizeRouter>();
				// Route(60, 60, 80, 80) reads the numbers as x, z pairs, giving two points: (60,
				// 60) then (80, 80).
				m.MechRouter.ApexRoute = MissionScene.Route(60, 60, 80, 80);
				m.GhostRouter = m.gameObject.AddComponent<RandomizeRouter>();
				m.GhostRouter.ApexRoute = MissionScene.Route(90, 90, 80, 60);
			});
		}

		[Fact]
		public void TheContainersOpenTheBarrierAndTheDuelWithTheGhostWins()
		{
			// For 25 seconds, in half-second steps, every character dialog box showing gets its
			// button clicked.
			MissionScene.ReadDialogs(25);
			MarineHero.transform.position = GreenContainer.transform.position;
			Frames.RunSeconds(10);
			MarineHero.transform.position = BlueContainer.transform.position;
			Frames.RunSeconds(10);
			MarineHero.transform.position = OrangeContainer.transform.position;
			// The longer wait after the last container gives the barrier time to open before the
			// mech is moved.
			Frames.RunSeconds(35);

			// The mech goes past the barrier; its clone fights the ghost, which holds past half its
			// health until the clone is below a quarter of its own, then falls to the clone.
			MechHero.transform.position = new Vector3(60, 0, 60);
			// The mech is placed at (60, 0, 60), the barrier's destination, and 20 seconds give
			// the clone time to start fighting the ghost.
			Frames.RunSeconds(20);
			Assert.True(MechHeroClone.gameObject.activeSelf);
			Assert.Equal(Fractions.Enemy, Ghost.Fraction);
			Assert.True(Ghost.Immortal);
			Assert.True(Ghost.Health < 0.5f * Ghost.MaxHealth.Value);
			// A hit of 0.8 of its maximum leaves the clone at 0.2, below the quarter the comment
			// above names.
			MechHeroClone.TakeHit(0.8f * MechHeroClone.MaxHealth.Value);
			Frames.RunSeconds(15);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.DesertJellyfish);
		}

		[Fact]
		public void TheMarineHerosDeathIsADefeat()
		{
			Frames.RunSeconds(20);
			MarineHero.TakeHit(1000);
			Frames.RunSeconds(15);
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.DesertJellyfish);
		}
	}
}
