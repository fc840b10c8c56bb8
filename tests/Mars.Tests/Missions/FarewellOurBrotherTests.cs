/*
 * Plays FarewellOurBrother with Riley as a BazookaHero, a second BazookaHero named RileyComa near
 * the blue container, a marine as the emergency team and an alien base to destroy. After the base
 * falls, the test expects Riley and the barrier to be switched off, moves RileyComa onto the
 * container, then sends the emergency marine to the marker under the ragdoll that appears, and
 * expects the win. The other test kills Riley before any of this and restarts from the defeat
 * dialog.
 */
using Mars.Mission;
using Mars.UI;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;

namespace Mars.Tests
{
	public class FarewellOurBrotherTests
	{
		BazookaHero Riley;
		/// <summary>
		/// A second BazookaHero at (60, 60), moved onto the container once Riley himself is off.
		/// </summary>
		BazookaHero RileyComa;
		AlienFactory AlienBase;
		BlueBonusContainer BlueContainer;
		Marine Emergency;
		FarewellOurBrother Mission;

		public FarewellOurBrotherTests()
		{
			Frames.Reset();
			Riley = MissionScene.Unit<BazookaHero>(0, 0);
			RileyComa = MissionScene.Unit<BazookaHero>(60, 60);
			AlienBase = MissionScene.Unit<AlienFactory>(90, 90);
			BlueContainer = MissionScene.Container<BlueBonusContainer>(70, 70);
			Emergency = MissionScene.Marine(-90, 0);
			Mission = MissionScene.Mission<FarewellOurBrother>(m => {
				m.MRileyHeroGroup = MissionScene.Group(Riley);
				m.MRileyComaHeroGroup = MissionScene.Group(RileyComa);
				m.MMarineHeroGroup = MissionScene.Group(MissionScene.Marine(2, 0));
				m.MTankHeroGroup = MissionScene.Group(MissionScene.Unit<TankHero>(4, 0));
				m.MAlienBaseGroup = MissionScene.Group(AlienBase);
				m.MAlienFactoryGroup = MissionScene.Group(MissionScene.Unit<AlienFactory>(95, 90));
				m.MPlayerBaseGroup = MissionScene.Group(MissionScene.Unit<CommandCenter>(0, -10));
				// The turret, base turret and generator groups are empty groups.
				m.MAlienTurretGroup = MissionScene.Group();
				m.MRileyAssistGroup = MissionScene.Group(MissionScene.Marine(62, 60));
				m.MEmergencyGroup = MissionScene.Group(Emergency);
				m.MBaseTurretsGroup = MissionScene.Group();
				m.MGeneratorGroup = MissionScene.Group();
				m.EmergencyRope = new GameObject("EmergencyRope").AddComponent<Rope>();
				m.BottleneckMarker = MissionScene.Marker<DestinationMarker>(50, 50);
				m.RileyCinemaMarker = MissionScene.Marker<DestinationMarker>(60, 60);
				m.ContainerBaseMarker = MissionScene.Marker<DestinationMarker>(70, 60);
				m.EmergencyBehindMapMarker = MissionScene.Marker<DestinationMarker>(-100, 0);
				m.MAlienTransportGroup = MissionScene.Group(MissionScene.Unit<AlienTransport>(100, 0));
				m.AlienTransportSpawner = new GameObject("TransportSpawner").AddComponent<EndlessSpawner>();
				m.AlienTransportTarget = MissionScene.Marker<DestinationMarker>(30, 0);
				m.MBlueBonusBuilding = MissionScene.Group(MissionScene.Unit<AlienWall>(72, 72));
				m.BlueBonusContainer = BlueContainer;
				m.GreenBonusContainer = MissionScene.Container<GreenBonusContainer>(-20, 20);
				m.OrangeBonusContainer = MissionScene.Container<OrangeBonusContainer>(20, -20);
				// The barrier at (65, 65) lies between the bottleneck and the container and is
				// expected off once the base falls.
				m.Barrier = MissionScene.Marker<Barrier>(65, 65);
				// The ice block sits next to RileyComa's starting point.
				m.IceBlock = MissionScene.Unit<IceBlock>(61, 61);
			});
		}

		[Fact]
		public void AfterTheAlienBaseFallsRileyTakesTheContainerAndIsCarriedAway()
		{
			Frames.RunSeconds(20);
			AlienBase.TakeHit(1000);
			Frames.RunSeconds(10);
			// Ten seconds after the base falls Riley is no longer active.
			Assert.False(Riley.gameObject.activeSelf);
			Assert.False(Mission.Barrier.gameObject.activeSelf);

			// Riley reaches the container, falls, and the emergency team comes for him.
			RileyComa.transform.position = BlueContainer.transform.position;
			Frames.RunSeconds(5);
			// This takes the first UnitRagdoll found and moves the emergency marine onto the
			// DestinationMarker among its children.
			Emergency.transform.position = Object.FindObjectOfType<UnitRagdoll>().GetComponentInChildren<DestinationMarker>().Position;
			Frames.RunSeconds(20);
			MissionScene.ClickVictory();
			Frames.RunSeconds(2);

			MissionScene.AssertWon(Missions.FarewellOurBrother);
		}

		[Fact]
		public void RileysDeathBeforeTheContainerIsADefeat()
		{
			Frames.RunSeconds(20);
			// Riley dies 20 seconds in, before anyone reaches the container.
			Riley.TakeHit(1000);
			Frames.RunSeconds(15);
			MissionScene.ClickDefeat(DefeatResult.Restart);
			Frames.RunSeconds(2);

			MissionScene.AssertRestarted(Missions.FarewellOurBrother);
		}
	}
}
