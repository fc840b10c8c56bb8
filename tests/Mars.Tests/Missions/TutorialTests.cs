using Mars.Mission;
using Mars.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Mars.Tests
{
	public class TutorialTests
	{
		public TutorialTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void TheLessonsLeadToVictory()
		{
			var commandCenter = MissionScene.Unit<CommandCenter>(0, -10);
			var marine = MissionScene.Marine(0, 0);
			var reinforcement = new[] { MissionScene.Marine(20, 0), MissionScene.Marine(22, 0) };
			var enemy = MissionScene.Hunter(40, 0);
			var meetingPoint = MissionScene.Marker<DestinationMarker>(10, 0);
			var destination = MissionScene.Marker<DestinationMarker>(5, 0);
			var attackPoint = MissionScene.Marker<AttackMarker>(30, 0);
			var tutorial = MissionScene.Mission<Tutorial>(m => {
				m.MarinePoint = MissionScene.Marker<DestinationMarker>(0, 0);
				m.MeetingPoint = meetingPoint;
				m.MarineDestinationPoint = destination;
				m.MoveAggressivePoint = attackPoint;
				m.CommandCenterGroup = MissionScene.Group(commandCenter);
				m.MarineGroup = MissionScene.Group(marine);
				m.ReinforcementGroup = MissionScene.Group(reinforcement);
				m.EnemyForcesGroup = MissionScene.Group(enemy);
			});
			var army = CompositionRoot.GetHumanArmy();
			var hud = MissionScene.Hud(tutorial);

			// The command center starts half broken and cannot be lost.
			Frames.Run(1);
			Assert.Equal(commandCenter.MaxHealth.Value / 2, commandCenter.Health);
			Assert.True(commandCenter.Immortal);

			// Selecting the marine, then pausing and resuming the game.
			Frames.RunSeconds(1.5f);
			army.SelectSingle(marine);
			Frames.RunSeconds(1);
			hud.PauseButton.onClick.Invoke();
			Frames.RunSeconds(1);
			MissionScene.PauseMenu(tutorial).ResumeButton.onClick.Invoke();
			// Past the time-outs of these steps: the next dialog stays and no objective is listed.
			Frames.RunSeconds(3.5f);
			Assert.NotNull(Object.FindObjectOfType<CharacterDialogWidgetPC>());
			Assert.Null(Object.FindObjectOfType<ObjectiveItem>());

			// The marine is sent to the marked point.
			army.MoveSelectedTo(destination.Position);
			Frames.RunSeconds(5);

			// The reinforcement arrives and joins the marine; the player selects them all.
			foreach (var unit in reinforcement)
			{
				unit.transform.position = meetingPoint.Position;
			}
			Frames.RunSeconds(1.5f);
			Assert.Equal(Fractions.Player, reinforcement[0].Fraction);
			// The hint's fingers slide over and over, drawing the selection rectangle between them.
			var hint = Object.FindObjectOfType<TutorialFingerRectSelect>();
			var rectShown = false;
			for (var time = 0f; time < 2f && !rectShown; time += 0.25f)
			{
				Frames.RunSeconds(0.25f);
				rectShown = hint.SelectionRect.gameObject.activeSelf;
			}
			Assert.True(rectShown);
			army.AddToSelection(marine);
			army.AddToSelection(reinforcement[0]);
			army.AddToSelection(reinforcement[1]);
			Frames.RunSeconds(3);

			// The attack order, then the enemy falls.
			army.AggressiveMoveSelectedTo(attackPoint.Position);
			Frames.RunSeconds(1);
			Assert.Equal(Fractions.Enemy, enemy.Fraction);
			enemy.TakeHit(1000);
			Frames.RunSeconds(5);

			MissionScene.ClickVictory();
			Frames.RunSeconds(2);
			MissionScene.AssertWon(Missions.Tutorial);
		}
	}
}
