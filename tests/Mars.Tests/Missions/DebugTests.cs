using System.Collections.Generic;
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Mars.Tests
{
	public class DebugTests
	{
		ITestOutputHelper Out;
		public DebugTests(ITestOutputHelper o) { Out = o; Frames.Reset(); }

		[Fact]
		public void Debug1()
		{
			var AlienCommandCenter = MissionScene.Unit<AlienLab, AlienLabBehaviour>(50, 50);
			var PlayerCommandCenter = MissionScene.Unit<CommandCenter, CommandCenterBehaviour>(0, 0);
			var westFactory = MissionScene.Unit<AlienFactory, AlienFactoryBehaviour>(30, 50);
			var eastFactory = MissionScene.Unit<AlienFactory, AlienFactoryBehaviour>(70, 50);
			UnitGroup2 g = null;
			var Mission = MissionScene.Mission<WarBegins>(m => {
				m.CameraStartPoint = new GameObject("CameraStartPoint").transform;
				m.AlienCommandCenterGroup = g = MissionScene.Group(AlienCommandCenter);
				m.PlayerBase = MissionScene.Group(PlayerCommandCenter);
				m.EnemyTurrets = MissionScene.Group();
				m.AlienFactories = MissionScene.Group(westFactory, eastFactory);
				m.WestAlienFactory = westFactory;
				m.EastAlienFactory = eastFactory;
				m.WestAlienFactoryMarker = MissionScene.Marker<AttackMarker>(30, 50);
				m.EastAlienFactoryMarker = MissionScene.Marker<AttackMarker>(70, 50);
				m.AlienCommandCenterMarker = MissionScene.Marker<AttackMarker>(50, 50);
				m.GreenBonusContainer = MissionScene.Container<GreenBonusContainer>(10, 10);
				m.Spawners = new List<SimpleSpawner>();
			});
			Frames.RunSeconds(30);
			AlienCommandCenter.TakeHit(1000);
			Out.WriteLine("dying " + AlienCommandCenter.IsDying() + " dead " + AlienCommandCenter.IsDead() + " h " + AlienCommandCenter.Health);
			for (int i = 0; i < 20; i++) {
				Frames.RunSeconds(0.5f);
				Out.WriteLine(i + " ts " + Time.timeScale + " dying " + AlienCommandCenter.IsDying() + " act " + g.gameObject.activeInHierarchy + " box " + (CompositionRoot.GetMissionUIRoot().DialogPanel.GetComponentsInChildren<VictoryDialogBox>(true).Length));
			}
		}
	}
}
