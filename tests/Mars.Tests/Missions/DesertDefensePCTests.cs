/*
 * Plays DesertDefensePC with groups of the older UnitGroup kind, two hunters as the first and
 * second alien attacks, a reinforcement marine and a spawner holding one wave with no packs. The
 * win test brings the hero to the base, kills each attacker, checks that the Kazarma can be
 * produced, then runs the mission clock out until the reinforcement arrives and the mission is
 * won. The loss test destroys the command center and expects a return to the campaign with nothing
 * unlocked.
 */
using System.Collections.Generic;
using Mars.Mission;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class DesertDefensePCTests
	{
		Marine MarineHero;
		CommandCenter PlayerBase;
		Hunter FirstAttacker;
		Hunter SecondAttacker;
		/// <summary>
		/// Kept so the test can see that its marine is still switched off just before the end of
		/// the mission's time.
		/// </summary>
		UnitGroup Reinforcement;
		DesertDefensePC Mission;

		public DesertDefensePCTests()
		{
			Frames.Reset();
			MarineHero = MissionScene.Marine(-50, -50);
			PlayerBase = MissionScene.Unit<CommandCenter>(0, 0);
			FirstAttacker = MissionScene.Hunter(50, 50);
			SecondAttacker = MissionScene.Hunter(50, 60);
			var topLeftSpawner = new GameObject("TopLeftSpawner").AddComponent<EndlessSpawner>();
			topLeftSpawner.Waves.Add(new Wave { Packs = new List<Pack>() });
			Mission = MissionScene.Mission<DesertDefensePC>(m => {
				m.PlayerBase = PlayerBase;
				m.PlayerBaseGroup = MissionScene.OldGroup(PlayerBase);
				m.MarineHeroGroup = MissionScene.OldGroup(MarineHero);
				m.HelicopterHeroGroup = MissionScene.OldGroup(MissionScene.Unit<HelicopterHero>(-52, -50));
				m.Reinforcement = Reinforcement = MissionScene.OldGroup(MissionScene.Marine(-80, 0));
				m.BlueBonusContainer = MissionScene.Container<BlueBonusContainer>(20, 20);
				m.GreenBonusContainer = MissionScene.Container<GreenBonusContainer>(-20, 20);
				m.ContainersGroup = MissionScene.OldGroup(m.BlueBonusContainer, m.GreenBonusContainer);
				m.AlienFirstAttackGroup = MissionScene.OldGroup(FirstAttacker);
				m.AlienSecondAttackGroup = MissionScene.OldGroup(SecondAttacker);
				m.AlienLastAttackGroup = MissionScene.OldGroup(MissionScene.Hunter(-80, 40));
				m.PlayerBaseMarker = MissionScene.Marker<DestinationMarker>(0, 0);
				m.PlayerStartMarker = MissionScene.Marker<DestinationMarker>(-50, -50);
				m.TopLeftSpawner = topLeftSpawner;
				m.GuardSpawner = new GameObject("GuardSpawner").AddComponent<WaveSpawner>();
				m.AlienBaseScanner = MissionScene.Marker<PresenceScanner>(100, 100);
				m.Spawners = new List<WaveSpawner>();
			});
		}

		[Fact]
		public void HoldingTheBaseUntilTheReinforcementArrivesWins()
		{
			// The heroes reach the base; two attacks follow, and production opens after them.
			Frames.RunSeconds(5);
			// Vector3.zero is where PlayerBase and PlayerBaseMarker stand, so this places the hero
			// at the base.
			MarineHero.transform.position = Vector3.zero;
			Frames.RunSeconds(5);
			// Each attacker is killed with a hit of 1000 after the mission has had a few seconds
			// to send it.
			FirstAttacker.TakeHit(1000);
			Frames.RunSeconds(5);
			SecondAttacker.TakeHit(1000);
			Frames.RunSeconds(15);
			Assert.Contains(Units.Kazarma, Mission.AvailableToProduce);

			// The reinforcement comes when the mission's time is over.
			Frames.RunSeconds(1790, 0.5f);
			// By now 30 seconds plus 1790 have run and the reinforcement's marine is still off, as
			// an OldGroup keeps its units until the mission spawns them.
			Assert.False(Reinforcement.Units[0].Transform.gameObject.activeSelf);
			Frames.RunSeconds(60);

			MissionScene.AssertWon(Missions.DesertDefense);
		}

		[Fact]
		public void LosingTheBaseIsADefeat()
		{
			Frames.RunSeconds(5);
			PlayerBase.TakeHit(1000);
			Frames.RunSeconds(10);

			// No dialog is clicked here: ten seconds after the base falls the game is already back
			// in the campaign scene.
			MissionScene.AssertLost(Missions.DesertDefense);
		}
	}
}
