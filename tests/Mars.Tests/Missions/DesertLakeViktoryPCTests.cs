/*
 * Plays the DesertLakeViktoryPC tutorial through the player's own actions: clicking placeholders
 * and menu items to build a turret and the barracks, then queuing marines and bazookas in the
 * barracks. Next, the base attacker is killed, the camera and the marine are moved to the
 * container, and its guard is killed; the test checks that the enemy base has appeared and that
 * input is no longer being ignored before destroying the base. The second test lets 1810 seconds
 * pass with no action and expects the mission to be lost.
 */
using Mars.ContextMenu;
using Mars.Mission;
using Mars.UnitBehaviour;
using Mars.UserInput.Standalone;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class DesertLakeViktoryPCTests
	{
		/// <summary>
		/// The marine that walks to the container; its position is the only thing the test changes
		/// on it.
		/// </summary>
		Marine Marine;
		Placeholder TurretPlace;
		Placeholder BuildingPlace;
		BlueBonusContainer Container;
		Hunter BaseAttacker;
		Hunter BonusAttacker;
		AlienAntenna EnemyBase;
		DesertLakeViktoryPC Mission;

		public DesertLakeViktoryPCTests()
		{
			Frames.Reset();
			Marine = MissionScene.Marine(0, 0);
			// Both placeholders are given their Units type explicitly, one for turrets and one for
			// buildings.
			TurretPlace = MissionScene.Unit<Placeholder>(Units.TurretPlaceholder, 10, 0);
			BuildingPlace = MissionScene.Unit<Placeholder>(Units.BuildingPlaceholder, -10, 0);
			Container = MissionScene.Container<BlueBonusContainer>(60, 0);
			BaseAttacker = MissionScene.Hunter(40, 40);
			BonusAttacker = MissionScene.Hunter(70, 0);
			EnemyBase = MissionScene.Unit<AlienAntenna>(90, 90);
			Mission = MissionScene.Mission<DesertLakeViktoryPC>(m => {
				m.TurretPlaceholder = TurretPlace;
				m.BuildingPlaceholder = BuildingPlace;
				m.BonusContainer = Container;
				m.EnemyBaseMarker = MissionScene.Marker<DestinationMarker>(90, 90);
				m.BonusContainerMaker = MissionScene.Marker<DestinationMarker>(60, 0);
				m.TurretPlaceholderMarker = MissionScene.Marker<DestinationMarker>(10, 0);
				m.BuilderPlaceholderMarker = MissionScene.Marker<DestinationMarker>(-10, 0);
				m.EnemyBaseGroup = MissionScene.OldGroup(EnemyBase);
				m.BaseAttackGroup = MissionScene.OldGroup(BaseAttacker);
				m.BonusAttackGroup = MissionScene.OldGroup(BonusAttacker);
				m.BonusContainerGroup = MissionScene.OldGroup(Container);
				// The spawner has no waves added.
				m.AlienSpawner = new GameObject("AlienSpawner").AddComponent<EndlessSpawner>();
			});
		}

		[Fact]
		public void TheBuildLessonsTheContainerAndTheEnemysBaseLeadToVictory()
		{
			// A turret, the barracks, six marines and three bazookas, each when asked for.
			Frames.RunSeconds(2);
			// Clicking the placeholder and then the HumanTurret item is how the player orders the
			// turret.
			TurretPlace.OnClick();
			TurretPlace.OnMenuItemClick(Units.HumanTurret);
			Frames.RunSeconds(2);
			BuildingPlace.OnClick();
			BuildingPlace.OnMenuItemClick(Units.Kazarma);
			Frames.RunSeconds(2);
			// LastBuilded is the building that rose on the placeholder, and its Kazarma component
			// takes the production orders.
			var kazarma = BuildingPlace.LastBuilded.GetComponent<Kazarma>();
			kazarma.OnClick();
			// Six marines are queued before bazookas are expected to become available.
			for (var i = 0; i < 6; i++)
			{
				kazarma.OnMenuItemClick(Units.Marine);
			}
			Frames.RunSeconds(10);
			Assert.Contains(Units.Bazooka, Mission.AvailableToProduce);
			kazarma.OnClick();
			for (var i = 0; i < 3; i++)
			{
				kazarma.OnMenuItemClick(Units.Bazooka);
			}
			Frames.RunSeconds(10);

			// The base attack, then the container found and taken, then its guards.
			Assert.True(BaseAttacker.gameObject.activeSelf);
			BaseAttacker.TakeHit(1000);
			Frames.RunSeconds(5);
			// The camera is moved onto the container's ground position before the marine steps
			// onto it.
			CompositionRoot.GetGameCamera().MoveTo(Container.GroundPosition);
			Frames.RunSeconds(2);
			Marine.transform.position = Container.transform.position;
			Frames.RunSeconds(2);
			BonusAttacker.TakeHit(1000);
			Frames.RunSeconds(5);

			Assert.True(EnemyBase.gameObject.activeSelf);
			// The player is given the input back to attack the enemy's base.
			var dispatcher = Object.FindObjectOfType<UserInputDispatcher>();
			// The dispatcher's state must differ from its Ignoring state, so player input is live
			// again for the attack.
			Assert.NotSame(dispatcher.Ignoring, dispatcher.State);
			Assert.Equal("", Application.loadedLevelName);
			EnemyBase.TakeHit(1000);
			Frames.RunSeconds(10);

			// The last mission unlocks nothing; long before the time is out, only the win leaves
			// for the campaign.
			MissionScene.AssertWon(Missions.DesertLakeVictory);
		}

		[Fact]
		public void RunningOutOfTimeIsADefeat()
		{
			// 1810 seconds with no player action are enough for the mission's time to run out.
			Frames.RunSeconds(1810, 0.5f);

			MissionScene.AssertLost(Missions.DesertLakeVictory);
		}
	}
}
