/*
 * Integration tests that drive a WildWestBigFishPC mission by advancing simulated frames and then
 * checking its state and outcome. xUnit builds a new instance for each test, so the constructor
 * gives every test a fresh scene: ground, the hero, a turret, two transports, three bonus
 * containers, and a mission whose groups and markers are wired in the configuration callback. Each
 * test advances time with Frames.RunSeconds and acts by damaging units, moving them or clicking.
 * It then asserts karmium, factory ownership, unit counts and the final result. The steps depend
 * on one another's timing, so their order and durations matter.
 */
using System.Collections.Generic;
using Mars.ContextMenu;
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class WildWestBigFishPCTests
	{
		Marine Hero;
		AlienTurret DefenseTurret;
		AlienTransport Transport1;
		AlienTransport Transport2;
		/// <summary>
		/// Only the green container is kept, because the hero is moved onto it; the blue and orange
		/// containers are only placed.
		/// </summary>
		GreenBonusContainer GreenContainer;
		WildWestBigFishPC Mission;

		public WildWestBigFishPCTests()
		{
			Frames.Reset();
			MissionScene.Ground();
			Hero = MissionScene.Marine(0, 0);
			DefenseTurret = MissionScene.Unit<AlienTurret>(50, 50);
			Transport1 = MissionScene.Unit<AlienTransport>(100, 0);
			Transport2 = MissionScene.Unit<AlienTransport>(0, 100);
			GreenContainer = MissionScene.Container<GreenBonusContainer>(-20, 20);
			MissionScene.Container<BlueBonusContainer>(20, 20);
			MissionScene.Container<OrangeBonusContainer>(20, -20);
			Mission = MissionScene.Mission<WildWestBigFishPC>(m => {
				m.PlayerBaseGroup = MissionScene.Group(MissionScene.Unit<CommandCenter>(0, -10));
				m.FirstForceGroup = MissionScene.Group(MissionScene.Marine(-10, -10));
				m.SecondForceGroup = MissionScene.Group(MissionScene.Marine(-12, -10));
				m.ThirdForceGroup = MissionScene.Group(MissionScene.Marine(-14, -10));
				m.AlienDefenseGroup = MissionScene.Group(DefenseTurret);
				m.AlienTransport1 = MissionScene.Group(Transport1);
				m.AlienTransport2 = MissionScene.Group(Transport2);
				m.FactoryGroup = MissionScene.Group(MissionScene.Unit<Factory>(-50, 0));
				m.HeroGroup = MissionScene.Group(Hero);
				m.MeetPoint = MissionScene.Marker<DestinationMarker>(10, 10);
				m.FactoryPoint = MissionScene.Marker<DestinationMarker>(-50, 0);
				m.SpawnPoint1 = MissionScene.Marker<DestinationMarker>(60, 0);
				m.SpawnPoint2 = MissionScene.Marker<DestinationMarker>(0, 60);
				m.StartTransportPoint1 = MissionScene.Marker<DestinationMarker>(100, 0);
				m.StartTransportPoint2 = MissionScene.Marker<DestinationMarker>(0, 100);
				// The base spawners are bare EndlessSpawner components with no waves or points
				// set.
				m.BaseSpawner1 = new GameObject("BaseSpawner1").AddComponent<EndlessSpawner>();
				m.BaseSpawner2 = new GameObject("BaseSpawner2").AddComponent<EndlessSpawner>();
				// Transport spawners sit at the spawn points that the first test later moves the
				// transports onto.
				m.TransportSpawner1 = TransportSpawner(m.SpawnPoint1);
				m.TransportSpawner2 = TransportSpawner(m.SpawnPoint2);
			});
		}

		/// <summary>
		/// A spawner that drops one hunter at its point, sent toward the base.
		/// </summary>
		static Spawner TransportSpawner(Component point)
		{
			var go = new GameObject("TransportSpawner");
			// The object stays inactive while the spawner is filled in, so Unity runs its Awake
			// and OnEnable only when it is activated below, after the lists are set.
			go.SetActive(false);
			var spawner = go.AddComponent<Spawner>();
			spawner.Waves.Add(new Wave { Packs = new List<Pack> { new Pack { Unit = Units.Hunter, Count = 1 } } });
			// Sequence entry 0 refers to the single wave added above.
			spawner.SpawnSequence.Add(0);
			spawner.SpawnPointList.Add(point.transform);
			// Both waypoints are new objects at the origin.
			spawner.WayPointList.Add(new GameObject("Way1").transform);
			spawner.WayPointList.Add(new GameObject("Way2").transform);
			go.SetActive(true);
			return spawner;
		}

		[Fact]
		public void BeatingTheTransportsLandingsWins()
		{
			// Mining starts only once the turret dialog is over.
			Frames.RunSeconds(10);
			Assert.Equal(1200, Mission.Karmium);
			// A 1000-point hit destroys the turret, which mining waits on.
			DefenseTurret.TakeHit(1000);
			Frames.RunSeconds(20);
			Assert.True(Mission.Karmium > 1200);
			Hero.transform.position = GreenContainer.transform.position;
			Frames.RunSeconds(30);
			// This relies on the hero having stood on the green container for the preceding 30
			// seconds.
			Assert.Equal(Fractions.Player, Mission.FactoryGroup.GetFirst().Fraction);

			// A click opens the captured factory's menu, whose Mech item builds one for its shown price.
			MissionScene.Click(0, Mission.FactoryGroup.GetFirst().GroundPosition);
			var menu = Object.FindObjectOfType<FactoryMenuViewPC>();
			// Once opened, the menu is no longer at y 5000.
			Assert.NotEqual(5000f, menu.transform.position.y);
			Assert.All(new[] { menu.TankPriceText, menu.MechPriceText, menu.HelicopterPriceText }, text => Assert.True(int.Parse(text.text) > 0));
			var karmium = Mission.Karmium;
			menu.MechButton.onClick.Invoke();
			// The karmium drops by exactly the shown price; for example, 1500 with a price of 300
			// leaves 1200.
			Assert.Equal(karmium - int.Parse(menu.MechPriceText.text), Mission.Karmium);
			Frames.RunSeconds(3);
			Assert.Equal(1, CompositionRoot.GetUnitRepository().CountOf(Units.Mech));

			// The transports land their hunters, which the player beats.
			Transport1.transform.position = Mission.SpawnPoint1.Position;
			Transport2.transform.position = Mission.SpawnPoint2.Position;
			Frames.RunSeconds(15);
			var landed = Object.FindObjectsOfType<Hunter>();
			// One hunter is expected from each transport spawner.
			Assert.Equal(2, landed.Length);
			foreach (var hunter in landed)
			{
				hunter.TakeHit(1000);
			}
			Frames.RunSeconds(3);
			// The transports go back to their start points before victory is awaited.
			Transport1.transform.position = Mission.StartTransportPoint1.Position;
			Transport2.transform.position = Mission.StartTransportPoint2.Position;
			Frames.RunSeconds(20);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.WildWestBigFish);
		}

		[Fact]
		public void TheHerosDeathIsADefeatThatCanBeRestarted()
		{
			Frames.RunSeconds(10);
			// The hero is hit after the same 10-second start as in the first test.
			Hero.TakeHit(1000);
			Frames.RunSeconds(10);
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.WildWestBigFish);
		}
	}
}
