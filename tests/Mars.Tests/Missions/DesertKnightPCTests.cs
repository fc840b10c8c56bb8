/*
 * Plays DesertKnightPC with a laboratory to capture, an alien factory as the enemy base, a turret
 * placeholder near it and a DesertKnightAI object for the enemy. The capture scanner stands on the
 * laboratory, so moving the hero there captures it; the test then expects the HumanTurret to be
 * producible and the AI to be building a turret. Destroying the alien base wins, while losing the
 * hero during the laboratory dialog or losing the laboratory itself leads to a restart.
 */
using Mars.ContextMenu;
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class DesertKnightPCTests
	{
		Marine MarineHero;
		HumanLaboratory Laboratory;
		AlienFactory AlienBase;
		Placeholder TurretPlace;
		DesertKnightPC Mission;

		public DesertKnightPCTests()
		{
			Frames.Reset();
			MarineHero = MissionScene.Marine(0, 0);
			Laboratory = MissionScene.Unit<HumanLaboratory>(40, 0);
			AlienBase = MissionScene.Unit<AlienFactory>(80, 80);
			// Placeholder's class name does not name its unit type, so the Units value is passed
			// explicitly.
			TurretPlace = MissionScene.Unit<Placeholder>(Units.TurretPlaceholder, 70, 70);
			MissionScene.Container<BlueBonusContainer>(20, 20);
			MissionScene.Container<GreenBonusContainer>(-20, 20);
			MissionScene.Container<OrangeBonusContainer>(20, -20);
			// The AI is its own object, created before the mission; the test only sees its work
			// through TurretPlace.
			new GameObject("DesertKnightAI").AddComponent<DesertKnightAI>();
			var commandCenter = MissionScene.Unit<CommandCenter>(0, -10);
			Mission = MissionScene.Mission<DesertKnightPC>(m => {
				m.MarineHeroGroup = MissionScene.Group(MarineHero);
				m.AlienBaseGroup = MissionScene.Group(AlienBase);
				m.PlayerBaseGroup = MissionScene.Group(commandCenter);
				m.LaboratoryGroup = MissionScene.Group(Laboratory);
				m.CommandCenter = commandCenter;
				m.Laboratory = Laboratory;
				// The scanner shares the laboratory's position (40, 0).
				m.LaboratoryScanner = MissionScene.Marker<CaptureRadar>(40, 0);
			});
		}

		[Fact]
		public void CapturingTheLaboratoryUnlocksTurretsAndDestroyingTheAlienBaseWins()
		{
			Frames.RunSeconds(10);
			// Before the capture, turrets are not among what the player can produce.
			Assert.DoesNotContain(Units.HumanTurret, Mission.AvailableToProduce);

			MarineHero.transform.position = Laboratory.transform.position;
			Frames.RunSeconds(15);
			Assert.Contains(Units.HumanTurret, Mission.AvailableToProduce);
			// The enemy's AI has started a turret on its placeholder.
			Assert.True(TurretPlace.BuildInProgress);

			Frames.RunSeconds(15);
			AlienBase.TakeHit(1000);
			Frames.RunSeconds(20);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.DesertKnight);
		}

		[Fact]
		public void TheHerosDeathWhileTheLaboratoryIsTalkedAboutIsADefeat()
		{
			Frames.RunSeconds(10);
			MarineHero.transform.position = Laboratory.transform.position;
			// One second after arriving the laboratory dialog is still going, and the hero dies
			// during it.
			Frames.RunSeconds(1);
			MarineHero.TakeHit(1000);
			Frames.RunSeconds(30);
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.DesertKnight);
		}

		[Fact]
		public void LosingTheLaboratoryIsADefeat()
		{
			Frames.RunSeconds(10);
			// The laboratory's loss also ends in the defeat dialog, answered here with a restart.
			Laboratory.TakeHit(1000);
			Frames.RunSeconds(15);
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.DesertKnight);
		}
	}
}
