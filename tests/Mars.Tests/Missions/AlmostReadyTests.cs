/*
 * Plays the AlmostReady mission in a small scene made with MissionScene helpers: a marine, an
 * enemy antenna, turret and building placeholders, a container holding 1000 karmium, and a hunter.
 * The constructor passes all of them to the mission through a configure function, along with
 * destination markers and unit groups. One test builds the turret and the barracks, trains six
 * marines, beats the attack and destroys the base to win. The others check that the container is
 * credited once and that running out of time is a defeat.
 */
using Mars.ContextMenu;
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class AlmostReadyTests
	{
		/// <summary>
		/// Rebuilt for every test by the constructor.
		/// </summary>
		Marine Marine;
		AlienAntenna EnemyBase;
		Placeholder TurretPlace;
		Placeholder BuildingPlace;
		BlueBonusContainer Container;
		Hunter Attacker;
		AlmostReady Mission;

		public AlmostReadyTests()
		{
			Frames.Reset();
			MissionScene.Ground();
			Marine = MissionScene.Marine(0, 0);
			EnemyBase = MissionScene.Unit<AlienAntenna>(60, 55);
			TurretPlace = MissionScene.Unit<Placeholder>(Units.TurretPlaceholder, 10, 0);
			BuildingPlace = MissionScene.Unit<Placeholder>(Units.BuildingPlaceholder, -10, 0);
			// The scene's container holds what the turret and the barracks cost.
			Container = MissionScene.Unit<BlueBonusContainer>(Units.BlueBonusContainer, 20, 20, c => c.Karmium = 1000);
			Attacker = MissionScene.Hunter(50, 50);
			// Every reference the mission reads is assigned here, before the first frame runs.
			Mission = MissionScene.Mission<AlmostReady>(m => {
				m.EnemyBase = EnemyBase;
				m.TurretPlaceholder = TurretPlace;
				m.BuildingPlaceholder = BuildingPlace;
				m.BonusContainer = Container;
				m.MeetingPoint = MissionScene.Marker<DestinationMarker>(30, 30);
				m.TurretPlaceholderMarker = MissionScene.Marker<DestinationMarker>(10, 0);
				m.BuilderPlaceholderMarker = MissionScene.Marker<DestinationMarker>(-10, 0);
				m.PlayerBaseGroup = MissionScene.Group(MissionScene.Unit<CommandCenter>(0, -10));
				m.EnemyBaseGroup = MissionScene.Group(EnemyBase);
				m.BaseAttackGroup = MissionScene.Group(Attacker);
				m.BonusContainerGroup = MissionScene.Group(Container);
				// The starting marine is the reinforcement group, and it is the unit the tests
				// move onto the container.
				m.ReinforcementGroup = MissionScene.Group(Marine);
			});
		}

		[Fact]
		public void BuildingTheBaseAndDestroyingTheEnemysWins()
		{
			// The container pays for the turret and the barracks.
			Frames.RunSeconds(2);
			// Moving the marine onto the container picks it up; five seconds later the turret is
			// on the production list.
			Marine.transform.position = Container.transform.position;
			Frames.RunSeconds(5);
			Assert.Contains(Units.HumanTurret, Mission.AvailableToProduce);
			// Clicks open the placeholders' menus, whose items build on the spots.
			MissionScene.Click(0, TurretPlace.GroundPosition);
			var turretMenu = Object.FindObjectOfType<TurretMenuViewPC>();
			Assert.NotEqual(5000f, turretMenu.transform.position.y);
			turretMenu.HumanTurretButton.onClick.Invoke();
			Frames.RunSeconds(5);
			// After five seconds the turret placeholder must have built a HumanTurret.
			Assert.NotNull(TurretPlace.LastBuilded.GetComponent<HumanTurret>());
			MissionScene.Click(0, BuildingPlace.GroundPosition);
			var buildingMenu = Object.FindObjectOfType<BuildingMenuViewPC>();
			Assert.NotEqual(5000f, buildingMenu.transform.position.y);
			buildingMenu.KazarmaButton.onClick.Invoke();
			Frames.RunSeconds(5);

			// Six marines from the new barracks.
			var kazarma = BuildingPlace.LastBuilded.GetComponent<Kazarma>();
			// The barracks menu is opened and given a second before the six marine orders are
			// queued.
			kazarma.OnClick();
			Frames.RunSeconds(1);
			for (var i = 0; i < 6; i++)
			{
				kazarma.OnMenuItemClick(Units.Marine);
			}
			Frames.RunSeconds(10);
			// Ten seconds later the attacker is active, so the attack has started.
			Assert.True(Attacker.gameObject.activeSelf);

			// The attack is beaten; the player finds the enemy's base and destroys it.
			Attacker.TakeHit(1000);
			Frames.RunSeconds(5);
			// The camera is moved to the enemy base before it is destroyed.
			CompositionRoot.GetGameCamera().MoveTo(EnemyBase.GroundPosition);
			Frames.RunSeconds(10);
			EnemyBase.TakeHit(1000);
			Frames.RunSeconds(10);
			// After the base is destroyed, the victory dialog is clicked and the win is checked.
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.AlmostReady);
		}

		[Fact]
		public void TheContainerPickedUpAfterTheDialogsTimeOutIsCreditedOnce()
		{
			// Eight seconds pass first, so the pickup happens after the mission's opening dialogs.
			Frames.RunSeconds(8);
			var karmium = Mission.Karmium;
			Marine.transform.position = Container.transform.position;
			Frames.Run(1);
			// Exactly the container's 1000 karmium is added in the frame after the pickup.
			Assert.Equal(karmium + Container.Karmium, Mission.Karmium);
		}

		[Fact]
		public void RunningOutOfTimeIsADefeat()
		{
			Frames.RunSeconds(2);
			Marine.transform.position = Container.transform.position;
			// The container is picked up, then 1810 s run in half-second frames, long enough for
			// the time limit to pass; the defeat dialog then asks for a restart.
			Frames.RunSeconds(1810, 0.5f);
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.AlmostReady);
		}
	}
}
