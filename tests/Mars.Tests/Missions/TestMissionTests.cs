/*
 * Checks the TestMission sandbox: it starts with 5000 karmium, shown on the HUD. Ordering a mortar
 * from a pooled Kazarma then charges the price and yields one mortar within two seconds.
 */
using Mars.Mission;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class TestMissionTests
	{
		public TestMissionTests()
		{
			Frames.Reset();
		}

		[Fact]
		public void TheSandboxPaysForUnitsFromItsLargeStock()
		{
			var kazarma = CompositionRoot.GetResourceManager().GetFromPool(Units.Kazarma).GetComponent<Kazarma>();
			var mission = MissionScene.Mission<TestMission>(m => { });
			Frames.Run(1);
			Assert.Equal(5000, mission.Karmium);
			Assert.Equal("5000", MissionScene.Hud(mission).KarmiumText.text);

			kazarma.OnClick();
			kazarma.OnMenuItemClick(Units.Mortar);
			// 5000 - 4800 = 200 is charged at the menu click, before the mortar exists. The unit
			// only appears within the next two seconds.
			Assert.Equal(4800, mission.Karmium);
			Frames.RunSeconds(2);
			Assert.Equal(1, CompositionRoot.GetUnitRepository().CountOf(Units.Mortar));
		}
	}
}
