/*
 * Plays the WarBegins mission with an alien antenna as the enemy command center, two alien
 * factories and a player command center. It checks that karmium grows only after the opening
 * seconds, that destroying the antenna leads to victory, and that losing the player's command
 * center leads to a restart. The constructor fills every field the mission is given, including an
 * empty turret group and an empty spawner list. Each factory also gets an attack marker at its own
 * position.
 */
using System.Collections.Generic;
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class WarBeginsTests
	{
		AlienAntenna AlienCommandCenter;
		CommandCenter PlayerCommandCenter;
		WarBegins Mission;

		public WarBeginsTests()
		{
			Frames.Reset();
			AlienCommandCenter = MissionScene.Unit<AlienAntenna>(50, 50);
			PlayerCommandCenter = MissionScene.Unit<CommandCenter>(0, 0);
			var westFactory = MissionScene.Unit<AlienFactory>(30, 50);
			var eastFactory = MissionScene.Unit<AlienFactory>(70, 50);
			Mission = MissionScene.Mission<WarBegins>(m => {
				// A bare transform on a new GameObject is enough for the camera start point.
				m.CameraStartPoint = new GameObject("CameraStartPoint").transform;
				m.AlienCommandCenterGroup = MissionScene.Group(AlienCommandCenter);
				m.PlayerBase = MissionScene.Group(PlayerCommandCenter);
				m.EnemyTurrets = MissionScene.Group();
				m.AlienFactories = MissionScene.Group(westFactory, eastFactory);
				m.WestAlienFactory = westFactory;
				m.EastAlienFactory = eastFactory;
				m.WestAlienFactoryMarker = MissionScene.Marker<AttackMarker>(30, 50);
				m.EastAlienFactoryMarker = MissionScene.Marker<AttackMarker>(70, 50);
				m.AlienCommandCenterMarker = MissionScene.Marker<AttackMarker>(50, 50);
				m.GreenBonusContainer = MissionScene.Container<GreenBonusContainer>(10, 10);
				m.Spawners = new List<SimpleSpawner>();
			});
		}

		[Fact]
		public void DestroyingTheAlienCommandCenterWinsAfterTheBriefing()
		{
			// Mining starts only once the briefing is over.
			Frames.RunSeconds(5);
			// At 5 seconds karmium is still the starting 600. By 30 seconds it has risen above
			// that.
			Assert.Equal(600, Mission.Karmium);
			Frames.RunSeconds(25);
			Assert.True(Mission.Karmium > 600);

			AlienCommandCenter.TakeHit(1000);
			Frames.RunSeconds(10);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.WarBegins);
		}

		[Fact]
		public void LosingTheBaseIsADefeat()
		{
			// The 30-second wait carries the mission past its opening before the base is
			// destroyed.
			Frames.RunSeconds(30);
			PlayerCommandCenter.TakeHit(1000);
			Frames.RunSeconds(10);
			// Restart is chosen here, so the mission is recorded as restarted rather than lost.
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.WarBegins);
		}
	}
}
