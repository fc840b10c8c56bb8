/*
 * Tests the mission building blocks separately from any mission: the capture radar and the
 * presence scanner with their radius and fraction rules, ConditionTracker's order of resolution,
 * the objectives widget being cleared, and the timing of the sliding tutorial finger. Each test
 * resets the frames, makes only the objects it needs and drives them with Frames.Run or
 * Frames.RunSeconds.
 */
using System.Collections.Generic;
using Evtebex.Async;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class MissionObjectsTests
	{
		public MissionObjectsTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void OnlyALivingUnitThePlayerCommandsCapturesAPoint()
		{
			var radar = MissionScene.Marker<CaptureRadar>(0, 0);
			var captured = 0;
			// The counter shows both whether the capture resolved and how many times.
			radar.WaitForCapture().Done(() => captured++);

			// A captive, a building of the player's and a fallen marine capture nothing; nor does a
			// marine outside the radius.
			MissionScene.Marine(1, 0).Fraction = Fractions.Neutral;
			MissionScene.Unit<HumanLaboratory>(0, 1);
			MissionScene.Marine(-1, 0).TakeHit(1000);
			// One unit beyond the radius, which must not capture.
			var marine = MissionScene.Marine(radar.Radius + 1, 0);
			Frames.Run(3);
			Assert.Equal(0, captured);

			// Exactly at the radius the marine counts, so the edge is inclusive, and the capture
			// resolves just once.
			marine.transform.position = new Vector3(radar.Radius, 0, 0);
			Frames.Run(3);
			Assert.Equal(1, captured);
		}

		[Fact]
		public void ThePresenceScannerSeesLivingUnitsOfTheAskedFractionsInItsRadius()
		{
			var scanner = MissionScene.Marker<PresenceScanner>(0, 0);
			var marine = MissionScene.Marine(scanner.Radius + 1, 0);
			var hunter = MissionScene.Hunter(0, 0);
			Frames.Run(1);

			Assert.False(scanner.UnitWithFractionExists(Fractions.Player));
			// Fraction flags can be combined; the hunter at the origin satisfies the Enemy part
			// while the marine is still outside.
			Assert.True(scanner.UnitWithFractionExists(Fractions.Player | Fractions.Enemy));
			marine.transform.position = new Vector3(scanner.Radius, 0, 0);
			Frames.Run(1);
			Assert.True(scanner.UnitWithFractionExists(Fractions.Player));

			hunter.TakeHit(1000);
			// No frame is run between the hit and the check, so the scanner ignores the dead
			// hunter at once.
			Assert.False(scanner.UnitWithFractionExists(Fractions.Enemy));
		}

		[Fact]
		public void ATrackedConditionResolvesOnceAndConditionsAddedMeanwhileWaitForTheNextCheck()
		{
			var tracker = new ConditionTracker();
			var holds = false;
			var first = 0;
			var second = 0;
			// The second condition is tracked from inside the first one's Done callback, during a
			// CheckAll.
			tracker.Track(() => holds).Done(() => {
				first++;
				tracker.Track(() => true).Done(() => second++);
			});

			tracker.CheckAll();
			Assert.Equal(0, first);
			holds = true;
			tracker.CheckAll();
			Assert.Equal(1, first);
			// Although it already holds, the condition added during this CheckAll resolves only in
			// the next one.
			Assert.Equal(0, second);
			tracker.CheckAll();
			// The first condition is not resolved again.
			Assert.Equal(1, first);
			Assert.Equal(1, second);
		}

		[Fact]
		public void ClearingTheObjectivesEndsEvenWhenANewOneIsAddedAtOnce()
		{
			var widget = CompositionRoot.GetViewFactory().CreateObjectivesWidget(new GameObject("View").transform);
			int id;
			widget.Add("Objective1", out id);
			Frames.RunSeconds(1f);
			var cleared = false;

			widget.RemoveAll().Done(() => cleared = true);
			// The new objective is added right after RemoveAll starts, and the clear must still
			// complete.
			widget.Add("Objective2", out id);
			Frames.RunSeconds(1f);
			Assert.True(cleared);
		}

		[Fact]
		public void TheSlidingFingerRestsThenSlidesAlongItsPointsAndStartsOver()
		{
			var finger = new GameObject("Finger").AddComponent<TutorialFingerSlide2D>();
			finger.Positions = new List<Vector2> { Vector2.zero, new Vector2(100, 0), new Vector2(100, 100) };
			var events = new List<string>();
			finger.SlideStarted += () => events.Add("start");
			finger.SlideEnded += () => events.Add("end");
			var moves = new List<Vector2>();
			finger.SlideMoved += moves.Add;

			// For the first 0.9 seconds the finger rests and raises no events.
			Frames.RunSeconds(0.9f, 0.1f);
			Assert.Empty(events);
			Frames.RunSeconds(1.1f, 0.1f);
			Assert.Equal(new[] { "start", "end" }, events);
			// It runs the first stretch along x before it turns up the second.
			Assert.All(moves.FindAll(move => move.y > 0), move => Assert.Equal(100, move.x, 3));
			// The last move lands exactly on the final point.
			Assert.Equal(new Vector2(100, 100), moves[moves.Count - 1]);
			Assert.Equal(new Vector3(100, 100, 0), finger.transform.localPosition);

			// Within the next two seconds the finger rests again and repeats the slide once,
			// giving a second start and end.
			Frames.RunSeconds(2, 0.1f);
			Assert.Equal(new[] { "start", "end", "start", "end" }, events);
		}
	}
}
