/*
 * Sandbox mission that allows nine unit types and uses the same income, mining time and time limit
 * as the build-menu test. In Awake it registers itself as the current mission after the base setup
 * and sets a starting balance of 5000 karmium. Run and Update only defer to the base class.
 */
using UnityEngine;
using Mars.Effects;
using Evtebex.Utils;

namespace Mars.Mission
{
    public class TestMission : Mission
    {
        public DestinationMarker Marker;
        public UnitGroup2 UnitGroup;

        public UnitGroup2 AlienTurrets;
        public UnitGroup2 BazookGroup;
        public SimpleSpawner Spawner;

        public TestMission()
        {
            AvailableToProduce = new UnitTypeList{
                Units.Marine,
                Units.Bazooka,
                Units.Mortar,
                Units.Tank,
                Units.Mech,
                Units.Helicopter,
                Units.HumanTurret,
                Units.Kazarma,
                Units.Factory
            };
        }

        public override Missions MissionType
        {
            get { return Missions.Tutorial; }
        }

        protected override int KarmiumIncome
        {
            get { return 10; }
        }

        protected override int KarmiumMiningTime
        {
            get { return 1; }
        }

        protected override float TimeLimit
        {
            get { return 1800; }
        }

        protected override void Awake()
        {
            base.Awake();

            // Runs after base.Awake, so the base setup happens before this mission becomes
            // current.
            CompositionRoot.SetCurrentMission(this);
            var uiInput = CompositionRoot.GetUserInput();

            Karmium = 5000;
        }

        public override void Run()
        {
            base.Run();
        }

        protected override void Update()
        {
            base.Update();
        }
    }
}
