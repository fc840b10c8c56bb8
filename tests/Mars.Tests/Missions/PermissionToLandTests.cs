/*
 * Plays the PermissionToLand mission in a scene built by MissionScene and checks its victory and
 * defeat paths by advancing simulated time. The constructor resets the frame clock, creates the
 * hero and the four alien targets, and fills the mission's markers, container and groups through
 * the setup lambda. Each test then alternates Frames.RunSeconds with hits and result-screen
 * clicks, and the waits give the mission's timed steps room to react. The spawner generator and
 * turret are placed apart at negative x, away from the targets under test.
 */
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class PermissionToLandTests
	{
		/// <summary>
		/// The tests keep these units in fields so they can hit them directly after the constructor
		/// has handed them to the mission's groups.
		/// </summary>
		Marine MarineHero;
		AlienAirTurret AirTurret;
		AlienGenerator Generator;
		AlienTurret PlatoTurret;
		AlienAntenna MainTarget;
		PermissionToLand Mission;

		public PermissionToLandTests()
		{
			// The reset comes first, so each test instance starts from a fresh frame clock before
			// any unit is created.
			Frames.Reset();
			MarineHero = MissionScene.Marine(0, 0);
			AirTurret = MissionScene.Unit<AlienAirTurret>(30, 30);
			Generator = MissionScene.Unit<AlienGenerator>(60, 30);
			PlatoTurret = MissionScene.Unit<AlienTurret>(80, 60);
			MainTarget = MissionScene.Unit<AlienAntenna>(90, 90);
			Mission = MissionScene.Mission<PermissionToLand>(m => {
				// Each attack marker sits on the unit it points at: the main target marker and the
				// antenna are both at (90, 90), and the generator marker and the generator are
				// both at (60, 30).
				m.MainTargetMarker = MissionScene.Marker<AttackMarker>(90, 90);
				m.GeneratorMarker = MissionScene.Marker<AttackMarker>(60, 30);
				m.PlayerBaseMarker = MissionScene.Marker<DestinationMarker>(0, -10);
				m.HelicopterMarker = MissionScene.Marker<DestinationMarker>(20, 0);
				m.GreenBonusContainer = MissionScene.Container<GreenBonusContainer>(10, 10);
				m._MarineHeroGroup = MissionScene.Group(MarineHero);
				m._PlayerBaseGroup = MissionScene.Group(MissionScene.Unit<CommandCenter>(0, -10));
				m._MarinesGroup = MissionScene.Group(MissionScene.Marine(2, 0));
				m._HelicopterGroup = MissionScene.Group(MissionScene.Unit<Helicopter>(-20, 0));
				m._AirTurretsGroup = MissionScene.Group(AirTurret);
				m._GeneratorGroup = MissionScene.Group(Generator);
				m._PlatoTurretsGroup = MissionScene.Group(PlatoTurret);
				m._MainTargetGroup = MissionScene.Group(MainTarget);
				m._SpawnerGeneratorGroup = MissionScene.Group(MissionScene.Unit<AlienGenerator>(-60, 60));
				m._SpawnerTurretsGroup = MissionScene.Group(MissionScene.Unit<AlienTurret>(-60, 70));
			});
		}

		[Fact]
		public void TheTargetsFallInTurnAndTheMainTargetWins()
		{
			// The first 20 seconds let the mission run its opening steps before any damage is
			// dealt.
			Frames.RunSeconds(20);

			// The generator and the main target hold until their turn comes.
			Generator.TakeHit(1000);
			// This 1000-point hit leaves the generator standing. The same hit destroys it once the
			// air turret is down and 20 more seconds have passed.
			Assert.False(Generator.IsNullOrNotAlive());
			AirTurret.TakeHit(1000);
			Frames.RunSeconds(20);
			Generator.TakeHit(1000);
			Frames.RunSeconds(20);
			// The plato turret is expected to fall once the generator is destroyed, although the
			// test never hits it.
			Assert.True(PlatoTurret.IsNullOrNotAlive());

			MainTarget.TakeHit(1000);
			Frames.RunSeconds(10);
			// The 10 seconds after the antenna falls give the result screen time to appear before
			// the victory click.
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.PermissionToLand);
		}

		[Fact]
		public void TheMarineHerosDeathIsADefeat()
		{
			Frames.RunSeconds(20);
			MarineHero.TakeHit(1000);
			Frames.RunSeconds(15);
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.PermissionToLand);
		}
	}
}
