/*
 * Exercises pooled units spawned through UnitPrefabs.Spawn: combat and repository bookkeeping,
 * Kazarma production and charging, spawners, bonus pickup, the command lock on the player's army,
 * alien routers, building placeholders and mortar packing. Each test resets frames in the
 * constructor and builds its objects. It then runs one or two frames so their start-up code
 * registers them, and times its checks with Frames.RunSeconds against known intervals. Tests that
 * spend or gain karmium add a TestMission component, which starts at 5000.
 */
using System.Collections.Generic;
using Mars;
using Mars.Mission;
using UnityEngine;
using Xunit;
using static Mars.Tests.UnitPrefabs;

namespace Mars.Tests
{
	public class UnitsTests
	{
		public UnitsTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void AMarineOrderedToAttackAHunterShootsItDeadAndItLeavesTheRepositoryAndItsArmy()
		{
			var repository = CompositionRoot.GetUnitRepository();
			var alienArmy = CompositionRoot.GetAlienArmy();
			var marine = Spawn<Marine>(Units.Marine, Vector3.zero);
			var hunter = Spawn<Hunter>(Units.Hunter, new Vector3(5, 0, 0));
			// One frame lets both pooled units register before the repository and the army are
			// queried.
			Frames.Run(1);
			// The hunter is selected in the alien army so the test can check that its death clears
			// the selection.
			alienArmy.SelectSingle(hunter);
			Assert.Contains(hunter, repository.AllEnemies);
			Assert.Contains(marine, repository.AllHumans);
			Assert.Equal(30f, hunter.Health);

			marine.Attack(hunter);

			// The rifle fires 0.6 s after the attack starts, then every 0.5 s, 10 damage a shot.
			Frames.RunSeconds(0.8f);
			// At 0.8 s one shot has landed (at 0.6 s): 30 - 10 = 20. At 1.3 s the second (1.1 s)
			// leaves 10, and by 2.3 s the third (1.6 s) kills it.
			Assert.Equal(20f, hunter.Health);
			Frames.RunSeconds(0.5f);
			Assert.Equal(10f, hunter.Health);
			Frames.RunSeconds(1f);
			Assert.True(hunter.IsDead());
			// Death takes the hunter out of AllEnemies and AllUnits, while the marine stays in
			// AllHumans.
			Assert.DoesNotContain(hunter, repository.AllEnemies);
			Assert.DoesNotContain(hunter, repository.AllUnits);
			Assert.Empty(alienArmy.SelectedUnits);
			Assert.Contains(marine, repository.AllHumans);
		}

		[Fact]
		public void AKazarmaChargesEachMarineWhenOrderedBuildsThemInTurnAndRefusesOneTheMissionCannotPay()
		{
			var mission = new GameObject("Mission").AddComponent<TestMission>();
			var kazarma = Spawn<Kazarma>(Units.Kazarma, new Vector3(20, 0, 0));
			var repository = CompositionRoot.GetUnitRepository();
			var produced = new List<IUnit>();
			kazarma.UnitProduced += produced.Add;
			Frames.Run(2);
			var price = CompositionRoot.GetConfiguration().GetPrice(Units.Marine);
			// Two marines cost 2 × price and leave 50. The third is expected to be refused, so the
			// price must exceed 50.
			mission.Karmium = 2 * price + 50;

			kazarma.OnMenuItemClick(Units.Marine);
			kazarma.OnMenuItemClick(Units.Marine);
			kazarma.OnMenuItemClick(Units.Marine);

			// Both paid marines are charged at once; the third is refused and nothing is taken.
			Assert.Equal(50, mission.Karmium);
			// Builds take about 1.2 s each: one marine by 1.2 s, the second by 2.4 s, and still
			// two at 4.4 s.
			Frames.RunSeconds(1.2f);
			Assert.Single(produced);
			Frames.RunSeconds(1.2f);
			Assert.Equal(2, produced.Count);
			Frames.RunSeconds(2f);
			Assert.Equal(2, produced.Count);
			Assert.Equal(2, repository.CountOf(Units.Marine));
			Assert.Equal(50, mission.Karmium);
			// Every produced marine ends beyond z = 3, away from the Kazarma's row at z = 0.
			Assert.All(produced, marine => Assert.True(marine.GroundPosition.z > 3));
		}

		[Fact]
		public void AKazarmaDisabledMidBuildBuildsThePaidMarineOnceEnabledAgain()
		{
			var mission = new GameObject("Mission").AddComponent<TestMission>();
			var kazarma = Spawn<Kazarma>(Units.Kazarma, new Vector3(20, 0, 0));
			var produced = new List<IUnit>();
			kazarma.UnitProduced += produced.Add;
			Frames.Run(2);
			mission.Karmium = 1000;
			// The order is paid first. Disabling the Kazarma for two frames half a second in must
			// not lose it or finish it early.
			kazarma.OnMenuItemClick(Units.Marine);
			Frames.RunSeconds(0.5f);

			kazarma.enabled = false;
			Frames.Run(2);
			Assert.Empty(produced);
			kazarma.enabled = true;
			Frames.RunSeconds(2f);
			// Once re-enabled, the paid marine still comes out within 2 seconds.
			Assert.Single(produced);
		}

		[Fact]
		public void ASpawnerSpawnsItsWaveOneUnitAtATimeAtItsPointsAndSendsThemForward()
		{
			var spawner = new GameObject("Spawner").AddComponent<SimpleSpawner>();
			spawner.transform.position = new Vector3(0, 0, 50);
			for (int i = 0; i < 2; i++)
			{
				var point = new GameObject("SpawnPoint").transform;
				// Two spawn points at (0, 0, 50) and (4, 0, 50).
				point.position = new Vector3(i * 4, 0, 50);
				spawner.SpawnPointList.Add(point);
			}
			spawner.SpawnInterval = 0.5f;
			// One wave of three hunters at 0.5 s intervals, run through sequence index 0.
			spawner.Waves.Add(new Wave { Packs = new List<Pack> { new Pack { Unit = Units.Hunter, Count = 3 } } });
			spawner.SpawnSequence.Add(0);
			var repository = CompositionRoot.GetUnitRepository();
			var spawned = false;
			Frames.Run(1);

			spawner.StartSequence();
			spawner.WaitForWaveSpawned().Done(() => spawned = true);

			Frames.RunSeconds(0.6f);
			Assert.Equal(1, repository.CountOf(Units.Hunter));
			// At 0.6 s one hunter exists and the wave promise is still pending. By 1.6 s all three
			// exist and the promise has resolved.
			Assert.False(spawned);
			Frames.RunSeconds(1f);
			Assert.Equal(3, repository.CountOf(Units.Hunter));
			Assert.True(spawned);
			Frames.RunSeconds(3f);
			var hunters = repository.FindAll(Units.Hunter);
			// Three seconds later every hunter is past z = 51.5, forward from the spawn line at z
			// = 50. At least one is beyond x = 2, which shows that the second point at x = 4 was
			// used.
			Assert.All(hunters, hunter => Assert.True(hunter.GroundPosition.z > 51.5f));
			Assert.Contains(hunters, hunter => hunter.GroundPosition.x > 2);
		}

		[Fact]
		public void ABonusContainerIsPickedUpByTheFirstPlayerUnitThatReachesIt()
		{
			var mission = new GameObject("Mission").AddComponent<TestMission>();
			var bonus = Spawn<BlueBonusContainer>(Units.BlueBonusContainer, new Vector3(20, 0, 0));
			var container = bonus.gameObject;
			var marine = Spawn<Marine>(Units.Marine, Vector3.zero);
			var repository = CompositionRoot.GetUnitRepository();
			var detected = 0;
			bonus.Detected += () => detected++;
			Frames.Run(2);
			// The collide promise credits the container's karmium to the mission, which starts at
			// 5000.
			bonus.WaitForCollide().Done(() => mission.Karmium += bonus.Karmium);
			Assert.Contains(bonus, repository.AllUnits);

			Frames.RunSeconds(1f);
			// No player unit is near the container yet, so after a second nothing has been
			// credited.
			Assert.Equal(5000, mission.Karmium);

			marine.Move(new Vector3(20, 0, 0));
			Frames.RunSeconds(10f);
			// 5300 - 5000 = 300 from the container. Detected fired once, and the container went
			// inactive and left the repository.
			Assert.Equal(5300, mission.Karmium);
			Assert.Equal(1, detected);
			Assert.False(container.activeSelf);
			Assert.DoesNotContain(bonus, repository.AllUnits);
		}

		[Fact]
		public void WhileCommandsAreOffThePlayersArmyObeysOnlyTheMoveAMissionWaitsFor()
		{
			var army = CompositionRoot.GetHumanArmy();
			var commands = CompositionRoot.GetPlayerCommands();
			var marine = Spawn<Marine>(Units.Marine, Vector3.zero);
			var hunter = Spawn<Hunter>(Units.Hunter, new Vector3(0, 0, 100));
			var marker = new GameObject("Marker").AddComponent<DestinationMarker>();
			marker.transform.position = new Vector3(-10, 0, 0);
			// The detect radius of 2 is measured around (-10, 0, 0).
			marker.FDetectRadius = 2;
			Frames.Run(1);

			// Only the player's own units join the selection.
			army.SelectSingle(hunter);
			Assert.Empty(army.SelectedUnits);
			army.SelectSingle(marine);
			Assert.Equal(new IUnit[] { marine }, army.SelectedUnits);

			// DisableCommands blocks ordinary orders. WaitMove registers the single move that is
			// still allowed to go through.
			army.DisableCommands();
			var moved = false;
			commands.WaitMove(marker).Done(() => moved = true);
			army.MoveSelectedTo(new Vector3(10, 0, 0));
			Frames.RunSeconds(2f);
			// The order to (10, 0, 0) is ignored, and the marine stays at x ≈ 0 to one decimal.
			Assert.Equal(0f, marine.GroundPosition.x, 1);
			Assert.False(moved);

			// The awaited order goes through, anywhere within the marker's radius.
			army.MoveSelectedTo(new Vector3(-9, 0, 1));
			// (-9, 0, 1) is about 1.41 from the marker, inside its radius of 2. The wait resolves
			// during the order call itself, with no frame run.
			Assert.True(moved);
			Frames.RunSeconds(2f);
			Assert.True(marine.GroundPosition.x < -4);

			army.EnableCommands();
			army.DeselectAll();
			// After EnableCommands and DeselectAll, the order has no selected unit, so the marine
			// stays below x = -4.
			army.MoveSelectedTo(new Vector3(10, 0, 0));
			Frames.RunSeconds(2f);
			Assert.True(marine.GroundPosition.x < -4);
		}

		[Fact]
		public void TheRepositorySortsUnitsByTheirSideNowAndReportsEachRemovalOnce()
		{
			var repository = CompositionRoot.GetUnitRepository();
			var marine = Spawn<Marine>(Units.Marine, Vector3.zero);
			var removed = new List<IUnit>();
			repository.UnitRemoved += removed.Add;
			Frames.Run(1);
			Assert.Contains(marine, repository.AllHumans);

			// A captive changes sides while it lives.
			marine.Fraction = Fractions.Neutral;
			Assert.DoesNotContain(marine, repository.AllHumans);
			Assert.DoesNotContain(marine, repository.AllEnemies);
			marine.Fraction = Fractions.Enemy;
			Assert.Contains(marine, repository.AllEnemies);
			Assert.True(repository.Contains(Units.Marine));

			marine.Disable();
			repository.Remove(marine);
			// Disable followed by Remove gives exactly one UnitRemoved report.
			Assert.Equal(new IUnit[] { marine }, removed);
			Assert.Null(repository.FirstOrDefault(Units.Marine));
			Assert.Equal(0, repository.CountOf(Units.Marine));
		}

		[Fact]
		public void ASpawnersUnitsAllDeadBeforeTheWaitForThemStillEndIt()
		{
			var go = new GameObject("Spawner");
			// The object is inactive while the Spawner is added and configured, so Unity runs its
			// start-up code only at SetActive(true), after the lists are filled.
			go.SetActive(false);
			var spawner = go.AddComponent<Spawner>();
			spawner.SpawnInterval = 0.1f;
			spawner.Waves.Add(new Wave { Packs = new List<Pack> { new Pack { Unit = Units.Hunter, Count = 1 } } });
			spawner.Waves.Add(new Wave { Packs = new List<Pack> { new Pack { Unit = Units.Hunter, Count = 2 } } });
			// Only the second wave is in the sequence.
			spawner.SpawnSequence.Add(1);
			spawner.SpawnPointList.Add(go.transform);
			spawner.WayPointList.Add(new GameObject("Way1").transform);
			spawner.WayPointList.Add(new GameObject("Way2").transform);
			go.SetActive(true);
			var repository = CompositionRoot.GetUnitRepository();
			var allDead = false;

			spawner.StartSequence();
			Frames.RunSeconds(1f);
			// Two hunters are present, the count of the second wave, which is the only wave in the
			// sequence.
			Assert.Equal(2, repository.CountOf(Units.Hunter));
			foreach (var hunter in repository.FindAll(Units.Hunter))
				hunter.TakeHit(1000);
			Frames.RunSeconds(3f);

			// The wait is requested after every hunter is already dead and still resolves within
			// one frame.
			spawner.WaitForAllDead().Done(() => allDead = true);
			Frames.Run(1);
			Assert.True(allDead);
		}

		[Fact]
		public void AnEndlessSpawnerStartsItsSequenceOverAtEveryWaveInterval()
		{
			var spawner = new GameObject("Spawner").AddComponent<EndlessSpawner>();
			spawner.SpawnPointList.Add(spawner.transform);
			spawner.SpawnInterval = 0.1f;
			spawner.WaveInterval = 5;
			spawner.Waves.Add(new Wave { Packs = new List<Pack> { new Pack { Unit = Units.Hunter, Count = 1 } } });
			spawner.Waves.Add(new Wave { Packs = new List<Pack> { new Pack { Unit = Units.Hunter, Count = 2 } } });
			// The sequence runs wave 1 (two hunters) and then wave 0 (one hunter), restarting
			// every 5 seconds.
			spawner.SpawnSequence.Add(1);
			spawner.SpawnSequence.Add(0);
			var repository = CompositionRoot.GetUnitRepository();
			Frames.Run(1);

			spawner.StartSequence();
			Frames.RunSeconds(1f);
			Assert.Equal(2, repository.CountOf(Units.Hunter));
			Frames.RunSeconds(5f);
			Assert.Equal(3, repository.CountOf(Units.Hunter));
			Frames.RunSeconds(5f);
			// The counts accumulate because no hunter dies: 2 at 1 s, 3 at 6 s when wave 0 comes,
			// and 5 at 11 s when the sequence restarts with wave 1.
			Assert.Equal(5, repository.CountOf(Units.Hunter));

			// A stop from the mediator ends the waves.
			CompositionRoot.GetSpawnerMediator().RaiseSpawnerStop();
			Frames.RunSeconds(11f);
			// No hunter is added over 11 seconds, more than two wave intervals after the stop.
			Assert.Equal(5, repository.CountOf(Units.Hunter));
		}

		[Fact]
		public void AnAlienReachingARouterIsSentAlongItsRouteAndBackAgain()
		{
			var routerObject = new GameObject("Router");
			// The object is kept inactive until the patrol route, router and ping-pong link are
			// all set, so they start with their references filled.
			routerObject.SetActive(false);
			var patrol = routerObject.AddComponent<Apex.Steering.Props.PatrolRoute>();
			patrol.patrolPoints = new[] { new GameObject("A").transform, new GameObject("B").transform };
			patrol.patrolPoints[0].position = new Vector3(10, 0, 0);
			patrol.patrolPoints[1].position = new Vector3(10, 0, 10);
			var router = routerObject.AddComponent<GroundAlienRouter>();
			// The router reaches 3 units around its object at the origin.
			router.Radius = 3;
			routerObject.AddComponent<PingPongRouterApex>().ApexRoute = patrol;
			routerObject.SetActive(true);
			var hunter = Spawn<Hunter>(Units.Hunter, new Vector3(0, 0, 20));
			Frames.Run(2);

			// Out of the router's reach the hunter stays where it was born.
			Frames.RunSeconds(2f);
			// The hunter born at z = 20 is outside that radius and stays put.
			Assert.Equal(20f, hunter.GroundPosition.z, 1);

			hunter.transform.position = new Vector3(1, 0, 1);
			var nearA = false;
			var nearB = false;
			var backNearA = false;
			// 600 frames of 1/30 s cover 20 seconds of simulation.
			for (int i = 0; i < 600; i++)
			{
				Frames.Run(1, 1f / 30f);
				var position = hunter.GroundPosition;
				if (Vector3.Distance(position, new Vector3(10, 0, 0)) < 1.5f)
				{
					// The flags force the order A, then B, then A again. backNearA turns true only
					// on a visit to A after B has been reached.
					backNearA = nearB;
					nearA = true;
				}
				if (nearA && Vector3.Distance(position, new Vector3(10, 0, 10)) < 1.5f)
				{
					nearB = true;
				}
			}
			Assert.True(nearA);
			Assert.True(nearB);
			Assert.True(backNearA);
		}

		[Fact]
		public void ABuildingPlaceholderBuildsAPaidKazarmaOnItsSpotAndThenLeaves()
		{
			var mission = new GameObject("Mission").AddComponent<TestMission>();
			var placeholder = Spawn<ContextMenu.Placeholder>(Units.BuildingPlaceholder, new Vector3(5, 0, 5));
			var spot = placeholder.gameObject;
			var repository = CompositionRoot.GetUnitRepository();
			Frames.Run(2);
			Assert.Same(placeholder, repository.FirstOrDefault(Units.BuildingPlaceholder));
			var price = CompositionRoot.GetConfiguration().GetPrice(Units.Kazarma);

			// One short of the price refuses the build: no charge, no build in progress, nothing
			// built.
			mission.Karmium = price - 1;
			placeholder.OnMenuItemClick(Units.Kazarma);
			Assert.Equal(price - 1, mission.Karmium);
			Assert.False(placeholder.BuildInProgress);
			Assert.Null(placeholder.LastBuilded);

			mission.Karmium = price + 20;
			var tapped = false;
			// The finger-tap promise resolves at the click that follows.
			placeholder.ShowFingerTap(Units.Kazarma).Done(() => tapped = true);
			placeholder.OnMenuItemClick(Units.Kazarma);

			// The Kazarma stands on the spot at once; the placeholder leaves a second later.
			Assert.Equal(20, mission.Karmium);
			Assert.True(tapped);
			Assert.True(placeholder.BuildInProgress);
			var kazarma = placeholder.LastBuilded.GetComponent<Kazarma>();
			// The Kazarma stands at the placeholder's position, (5, 0, 5), and is registered as
			// human.
			Assert.Equal(new Vector3(5, 0, 5), kazarma.GroundPosition);
			Assert.Contains(kazarma, repository.AllHumans);
			Frames.RunSeconds(1.5f);
			// After 1.5 s the placeholder is inactive and gone from the repository, while the
			// Kazarma stays active.
			Assert.False(spot.activeSelf);
			Assert.Null(repository.FirstOrDefault(Units.BuildingPlaceholder));
			Assert.True(kazarma.gameObject.activeSelf);
		}

		[Fact]
		public void AMortarPackedUpAfterFiringIsCarriedAgain()
		{
			var mortar = Spawn<Mortar>(Units.Mortar, Vector3.zero);
			// Children are searched including inactive ones, because one of the two mortar forms
			// is always hidden.
			var standing = mortar.GetComponentsInChildren<MortarObject>(true)[0].gameObject;
			var carried = mortar.GetComponentsInChildren<MortarPlaceholderCollected>(true)[0].gameObject;
			var animator = mortar.GetComponent<Animations.MortarAnimator>();

			animator.SwitchMode(UnitModes.Stationary);
			Assert.True(standing.activeSelf);
			Assert.False(carried.activeSelf);

			// Packing up after an engagement is StopAttack alone, as the mortar's states do it.
			animator.StopAttack();
			// StopAttack alone swaps the standing form for the carried one.
			Assert.False(standing.activeSelf);
			Assert.True(carried.activeSelf);
		}
	}
}
