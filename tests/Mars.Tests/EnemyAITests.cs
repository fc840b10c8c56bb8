using Mars;
using Mars.ContextMenu;
using Mars.Mission;
using Mars.UnitBehaviour;
using Evtebex.Utils;
using UnityEngine;
using Xunit;
using static Mars.Tests.UnitPrefabs;

namespace Mars.Tests
{
	public class EnemyAITests
	{
		public EnemyAITests()
		{
			Frames.Reset();
		}

		[Fact]
		public void AnIdleHunterDetectsAMarineInItsAggroRangeChasesAndShootsItDeadThenIdlesAgain()
		{
			// The marine's fire does the hunter no harm, so the fight is the alien's alone.
			var hunter = Spawn<Hunter>(Units.Hunter, Vector3.zero);
			hunter.Immortal = true;
			var ai = hunter.GetComponent<AlienUnitBehaviour>();
			Frames.RunSeconds(1f);
			Assert.Same(ai.StateIdle, ai.State);

			// In aggro range (12) but out of attack range (8): the hunter has to close in first.
			var marine = Spawn<Marine>(Units.Marine, new Vector3(11, 0, 0));
			Frames.RunSeconds(0.5f);
			Assert.Same(ai.StateChasing, ai.State);
			Assert.Same(marine, ai.Target);
			Frames.RunSeconds(2f);
			Assert.Same(ai.StateAttacking, ai.State);
			Assert.True(Vector3.Distance(hunter.GroundPosition, marine.GroundPosition) <= 7.01f);
			Assert.True(Vector3.Dot(hunter.transform.forward, (marine.GroundPosition - hunter.GroundPosition).normalized) > 0.9f);
			var health = marine.MaxHealth.Value;
			Assert.Equal(health, marine.Health);

			// One plasma shot a second after the attack starts and every second on.
			var damage = hunter.Damage.Value;
			Frames.RunSeconds(1f);
			Assert.Equal(health - damage, marine.Health);
			Frames.RunSeconds(1f);
			Assert.Equal(health - 2 * damage, marine.Health);
			Frames.RunSeconds(health / damage - 1.5f);
			Assert.True(marine.IsDead());
			Assert.Same(ai.StateIdle, ai.State);
		}

		[Fact]
		public void AnIdleHunterLeavesAloneUnitsOutOfItsAggroRangeOrNotOfThePlayersSide()
		{
			var hunter = Spawn<Hunter>(Units.Hunter, Vector3.zero);
			hunter.Immortal = true;
			var ai = hunter.GetComponent<AlienUnitBehaviour>();
			var far = Spawn<Marine>(Units.Marine, new Vector3(0, 0, 13));
			var captive = Spawn<Marine>(Units.Marine, new Vector3(5, 0, 0));
			var ally = Spawn<Marine>(Units.Marine, new Vector3(-5, 0, 0));
			captive.Fraction = Fractions.Neutral;
			ally.Fraction = Fractions.Enemy;

			Frames.RunSeconds(3f);
			Assert.Same(ai.StateIdle, ai.State);
			Assert.Equal(0f, hunter.GroundPosition.z, 1);
			var health = captive.MaxHealth.Value;
			Assert.Equal(health, captive.Health);
			Assert.Equal(health, ally.Health);

			// The far marine steps into range and is taken on.
			far.Move(new Vector3(0, 0, 10));
			Frames.RunSeconds(2f);
			Assert.Same(far, ai.Target);
			Frames.RunSeconds(3f);
			Assert.True(far.Health < health);
			Assert.Equal(health, captive.Health);
			Assert.Equal(health, ally.Health);
		}

		[Fact]
		public void AHunterOnAnAggressiveMoveFightsAMarineOnItsWayThenGoesOnToItsPointAndIdles()
		{
			var hunter = Spawn<Hunter>(Units.Hunter, Vector3.zero);
			hunter.Immortal = true;
			var ai = hunter.GetComponent<AlienUnitBehaviour>();
			var marine = Spawn<Marine>(Units.Marine, new Vector3(20, 0, 6));
			Frames.Run(2);

			// The marine comes into the hunter's aggro range (12) about ten metres on.
			hunter.AggressiveMove(new Vector3(30, 0, 0));
			Frames.RunSeconds(2f);
			Assert.Same(ai.StateAggroMoving, ai.State);
			Frames.RunSeconds(5f);
			Assert.Same(ai.StateAggroAttacking, ai.State);
			Assert.Same(marine, ai.Target);
			Assert.True(hunter.GroundPosition.x < 20f);

			Frames.RunSeconds(marine.MaxHealth.Value / hunter.Damage.Value);
			Assert.True(marine.IsDead());
			Frames.RunSeconds(6f);
			Assert.Same(ai.StateIdle, ai.State);
			Assert.True(Vector3.Distance(hunter.GroundPosition, new Vector3(30, 0, 0)) < 0.5f);
		}

		[Fact]
		public void AHunterOnARouteChasesAMarineThatComesInRangeAsItReachesAPoint()
		{
			var hunter = Spawn<Hunter>(Units.Hunter, Vector3.zero);
			hunter.Immortal = true;
			var ai = hunter.GetComponent<AlienUnitBehaviour>();
			Frames.RunSeconds(1f);
			var route = new PingPongRoute();
			route.AddPoint(new Vector3(0, 0, 0.5f));
			route.AddPoint(new Vector3(0, 0, -0.5f));
			// In aggro range (12) but out of attack range (8), while the first point is in reach.
			var marine = Spawn<Marine>(Units.Marine, new Vector3(11, 0, 0));

			hunter.AggressiveMove(route);
			Frames.RunSeconds(6f);
			Assert.Same(ai.StateRouteAttacking, ai.State);
			Assert.True(marine.Health < marine.MaxHealth.Value);
		}

		[Fact]
		public void TheDesertKnightBuildsAnAlienTurretEveryTwentySecondsOnAFreePlaceholderOnly()
		{
			var mission = new GameObject("Mission").AddComponent<TestMission>();
			var free = Spawn<Placeholder>(Units.TurretPlaceholder, new Vector3(0, 0, 0));
			var busy = Spawn<Placeholder>(Units.TurretPlaceholder, new Vector3(20, 0, 0));
			new GameObject("DesertKnight").AddComponent<DesertKnightAI>();
			Frames.RunSeconds(19.5f);
			Assert.Null(free.LastBuilded);
			Assert.Null(busy.LastBuilded);

			// The player starts building on one spot just before the knight's turn.
			mission.Karmium = 100000;
			busy.OnMenuItemClick(Units.Kazarma);
			Frames.RunSeconds(1f);
			Assert.NotNull(busy.LastBuilded.GetComponent<Kazarma>());
			var turret = free.LastBuilded.GetComponentAs<IUnit>();
			Assert.Contains(turret.UnitType, new[] { Units.AlienTurret, Units.AlienAirTurret, Units.AlienGunAntiunit });
			Assert.Equal(Fractions.Enemy, turret.Fraction);
			Assert.Equal(new Vector3(0, 0, 0), turret.GroundPosition);
			Assert.Contains(turret, CompositionRoot.GetUnitRepository().AllEnemies);

			// Once built, the turret leaves a placeholder behind for either side when it falls.
			Frames.RunSeconds(1f);
			Assert.Equal(Fractions.Player | Fractions.Enemy, free.LastBuilded.GetComponent<TurretBehaviour>().RestorePlaceholdersFor);
		}

		[Fact]
		public void ALeaderSeeingAMarineCallsAWaveAtOnceAndTheNextOnlyAfterItsCooldown()
		{
			var marine = Spawn<Marine>(Units.Marine, new Vector3(8, 0, 0));
			var spawner = new GameObject("Spawner").AddComponent<EndlessSpawner>();
			spawner.transform.position = new Vector3(-10, 0, 0);
			spawner.SpawnPointList.Add(spawner.transform);
			spawner.SpawnInterval = 0.1f;
			spawner.Waves.Add(new Wave { Packs = new System.Collections.Generic.List<Pack> { new Pack { Unit = Units.Hunter, Count = 1 } } });
			// The scene's leader, with its spawner in place before it wakes.
			var leader = MissionScene.Unit<Leader>(Units.Leader, 0, 0, l => l.GetComponent<LeaderBehaviour>().Spawner = spawner);
			var behaviour = leader.GetComponent<LeaderBehaviour>();
			var patrol = new PingPongRoute();
			patrol.AddPoint(new Vector3(0, 0, 0));
			patrol.AddPoint(new Vector3(0, 0, 3));
			behaviour.AggressiveMove(patrol);
			var repository = CompositionRoot.GetUnitRepository();

			// The wave comes 1.5 s after the leader starts calling it.
			Frames.RunSeconds(1.3f);
			Assert.Equal(0, repository.CountOf(Units.Hunter));
			Frames.RunSeconds(0.7f);
			Assert.Equal(1, repository.CountOf(Units.Hunter));

			// The marine stays in sight, but the next call waits 8 s from the first.
			Frames.RunSeconds(7f);
			Assert.Equal(1, repository.CountOf(Units.Hunter));
			Frames.RunSeconds(1.5f);
			Assert.Equal(2, repository.CountOf(Units.Hunter));
			Assert.False(marine.IsDead());

			// Killed in sight of the marine before its next call, the leader dies and calls no wave.
			Frames.RunSeconds(5f);
			leader.TakeHit(leader.MaxHealth.Value);
			Frames.RunSeconds(4f);
			Assert.True(leader.IsDead());
			Assert.Equal(2, repository.CountOf(Units.Hunter));
		}
	}
}
