/*
 * Checks that the TestBuildMenu mission registers as the current mission and starts with 200
 * karmium and the anti-aircraft gun in its build list. It also checks that one frame leaves eleven
 * messages in the message keeper.
 */
using Mars.Mission;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class TestBuildMenuTests
	{
		public TestBuildMenuTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void TheBuildMenuTestStartsWithItsBriefingAndFullBuildList()
		{
			IMission current = null;
			var mission = MissionScene.Mission<TestBuildMenu>(m => { });
			// GetCurrentMission reports through a callback, so the frame runs before the
			// same-instance check.
			CompositionRoot.GetCurrentMission(m => current = m);
			Frames.Run(1);

			Assert.Same(mission, current);
			Assert.Equal(200, mission.Karmium);
			Assert.Contains(Units.AntiAircraftGun, mission.AvailableToProduce);
			var messages = CompositionRoot.GetMessageKeeper().Messages;
			Assert.Equal(11, messages.Count);
			// Index 10 is the last of the eleven messages, and the test checks its character key.
			Assert.Equal("#ПРИЗРАК", messages[10].Character);
		}
	}
}
