/*
 * Runs a scripted mission that starts with 1200 karmium and nothing producible. Four groups are
 * disabled after Awake and enabled step by step. In Run, losing any member of the hero, player
 * base or factory group leads to defeat. Three bonus containers are found by type and add their
 * karmium on collision. One long chain drives turrets, reinforcements, the factory and the
 * transport escort to victory, and a separate time limit chain leads to defeat.
 */
using Evtebex.Collections;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;
using Mars.UI;

namespace Mars.Mission
{
    public class WildWestBigFishPC : Mission
    {
        private const int StartKarmiumValue = 1200;
        /// <summary>
        /// These containers are not assigned in the inspector. Run looks each one up in
        /// UnitRepository by unit type and casts it to the concrete class.
        /// </summary>
        BlueBonusContainer BlueBonusContainer;
        GreenBonusContainer GreenBonusContainer;
        OrangeBonusContainer OrangeBonusContainer;

        public UnitGroup2 PlayerBaseGroup;
        public UnitGroup2 FirstForceGroup;
        public UnitGroup2 SecondForceGroup;
        public UnitGroup2 ThirdForceGroup;

        public UnitGroup2 AlienDefenseGroup;
        public UnitGroup2 AlienTransport1;
        public UnitGroup2 AlienTransport2;
        public UnitGroup2 FactoryGroup;
        public UnitGroup2 HeroGroup;

        public DestinationMarker MeetPoint;
        public DestinationMarker FactoryPoint;
        public DestinationMarker SpawnPoint1;
        public DestinationMarker SpawnPoint2;
        public DestinationMarker StartTransportPoint1;
        public DestinationMarker StartTransportPoint2;
        public EndlessSpawner BaseSpawner1;
        public EndlessSpawner BaseSpawner2;
        public Spawner TransportSpawner1;
        public Spawner TransportSpawner2;

        ZeroList<Units> AvailableAtStart;
        ZeroList<Units> AvailableAfterBonus;

        IWildWestBigFishViewPC View;
        Deferred DeferredMissionTimeOut;

        /// <summary>
        /// With the start list empty, nothing can be produced until the scripted chain swaps in the
        /// after-bonus list at the reinforcement step.
        /// </summary>
        public WildWestBigFishPC()
        {
            AvailableAtStart = new UnitTypeList { };
            AvailableAfterBonus = new UnitTypeList { Units.Mech, Units.Helicopter, Units.Factory };
        }

        public override Missions MissionType { get { return Missions.WildWestBigFish; } }

        protected override int KarmiumIncome
        {
            get
            {
                return 10;
            }
        }

        protected override int KarmiumMiningTime { get { return 1; } }

        protected override float TimeLimit
        {
            get { return 1800; }
        }

        protected override void Awake()
        {
            base.Awake();
            IResourceManager resources = CompositionRoot.GetResourceManager();
            GameObject viewObj = resources.CreatePrefabInstance<Views>(Views.WildWestBigFishView);
            View = viewObj.GetComponentAs<IWildWestBigFishViewPC>();
            viewObj.transform.SetParent(MissionUIRoot.DialogPanel, false);
            // HideUnitGroups is queued through ExecuteManager.RunOnLastAwake instead of being
            // called here directly.
            ExecuteManager.RunOnLastAwake(HideUnitGroups);
            CompositionRoot.SetCurrentMission(this);
        }

        /// <summary>
        /// The scripted chain enables these later: the second force after the turrets fall, the
        /// third force after the factory dialog, and both transports after the reinforcement
        /// dialog.
        /// </summary>
        void HideUnitGroups()
        {
            SecondForceGroup.Disable();
            ThirdForceGroup.Disable();
            AlienTransport1.Disable();
            AlienTransport2.Disable();
        }

        public override void Run()
        {
            base.Run();
            Analytics.StartMission(MissionType);
            Karmium = StartKarmiumValue;
            AvailableToProduce = AvailableAtStart;
            // The first force starts toward the meet point right away, and the alien defense is
            // enabled so the turrets are active from the start.
            FirstForceGroup.Move(MeetPoint.Position);
            AlienDefenseGroup.Enable();


            // GroupPivot is read only when this step runs, after the death, so the camera moves to
            // where the hero group is at that moment.
            HeroGroup.WaitForMemberDied().Then(() => GameCamera.AnimatedMoveTo(HeroGroup.GroupPivot, 1f))
                                         .Then(() => Timers.Wait(1f))
                                         .Then(() => View.ShowHeroDiedDialog())
                                         .Done(() => AudioManager.Shutdown())
                                         .Then(() => View.ShowDefeat().Done(result => Defeat(result)));

            PlayerBaseGroup.WaitForMemberDied().Then(() => GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot, 1f))
                                               .Then(() => Timers.Wait(1f))
                                               .Then(() => View.ShowPlayerBaseDestroyedDialog())
                                               .Done(() => AudioManager.Shutdown())
                                               .Then(() => View.ShowDefeat().Done(result => Defeat(result)));

            // Unlike the other two defeat chains, this one has no camera move or wait before its
            // dialog.
            FactoryGroup.WaitForMemberDied().Then(View.ShowFactoryDestroyedDialog)
                                            .Done(() => AudioManager.Shutdown())
                                            .Then(() => View.ShowDefeat().Done(result => Defeat(result)));

            GameCamera.MoveTo(PlayerBaseGroup.GroupPivot);
            // The green container's collision is used twice: here to add karmium, and in the main
            // chain as the gate before the factory step.
            BlueBonusContainer = (BlueBonusContainer)UnitRepository.FirstOrDefault(Units.BlueBonusContainer);
            BlueBonusContainer.WaitForCollide().Done(() =>
            {
                Karmium += BlueBonusContainer.Karmium;
            });

            GreenBonusContainer = (GreenBonusContainer)UnitRepository.FirstOrDefault(Units.GreenBonusContainer);
            GreenBonusContainer.WaitForCollide().Done(() =>
            {
                Karmium += GreenBonusContainer.Karmium;
            });

            OrangeBonusContainer = (OrangeBonusContainer)UnitRepository.FirstOrDefault(Units.OrangeBonusContainer);
            OrangeBonusContainer.WaitForCollide().Done(() =>
            {
                Karmium += OrangeBonusContainer.Karmium;
            });

            // Steps run strictly in order, and each Then waits for the previous dialog, camera
            // move or wait. Mining and the mission timer start only after the turret dialog.
            // Reinforcements and the after-bonus production list arrive only after the turrets
            // fall and the green container is taken. Both transports are made immortal before
            // moving out. Transport spawners start only after both transports arrive, and the
            // return trip begins only after both spawners report all dead.
            Timers.Wait(1f).Then(() => GameCamera.AnimatedMoveTo(AlienDefenseGroup.GroupPivot, 1f))
                           .Then(() => View.ShowDestroyTurretsDialog())
                           .Done(() => StartKarmiumMining())
                           .Done(() => StartTimer())
                           .Then(() => GameCamera.AnimatedMoveTo(MeetPoint.Position, 1f))
                           .Then(() => AlienDefenseGroup.WaitForGroupDied())
                           .Done(() => BaseSpawner1.StartSequence())
                           .Done(() => BaseSpawner2.StartSequence())
                           .Done(() => SecondForceGroup.Enable())
                           .Done(() => SecondForceGroup.Move(MeetPoint.Position))
                           .Then(() => GameCamera.AnimatedMoveTo(GreenBonusContainer.GroundPosition, 1f))
                           .Then(() => View.ShowCaptureWarheadDialog())
                           .Then(() => GameCamera.AnimatedMoveTo(MeetPoint.Position, 1f))
                           .Then(() => GreenBonusContainer.WaitForCollide())
                           .Then(() => GameCamera.AnimatedMoveTo(FactoryPoint.Position, 1f))
                           .Then(() => View.ShowFactoryDialog())
                           .Done(() => ThirdForceGroup.Enable())
                           .Done(() => ThirdForceGroup.Move(MeetPoint.Position))
                           .Then(() => GameCamera.AnimatedMoveTo(MeetPoint.Position, 1f))
                           .Then(() => View.ShowReinforcementDialog())
                           .Done(() => AvailableToProduce = AvailableAfterBonus)
                           .Done(() => FactoryGroup.SetFraction(Fractions.Player))
                           .Done(() => AlienTransport1.Enable())
                           .Done(() => AlienTransport2.Enable())
                           .Done(() => AlienTransport1.SetImmortal(true))
                           .Done(() => AlienTransport2.SetImmortal(true))
                           .Done(() => AlienTransport1.Move(SpawnPoint1.Position))
                           .Done(() => AlienTransport2.Move(SpawnPoint2.Position))
                           .Then(() => AlienTransport1.WaitForDestinationReached(SpawnPoint1))
                           .Then(() => AlienTransport2.WaitForDestinationReached(SpawnPoint2))
                           .Then(() => GameCamera.AnimatedMoveTo(SpawnPoint1.Position, 1f))
                           .Then(() => View.ShowDefenseDialog())
                           .Done(() => TransportSpawner1.StartSequence())
                           .Done(() => TransportSpawner2.StartSequence())
                           .Then(() => TransportSpawner1.WaitForAllDead())
                           .Then(() => TransportSpawner2.WaitForAllDead())
                           .Done(() => AlienTransport1.Move(StartTransportPoint1.Position))
                           .Done(() => AlienTransport2.Move(StartTransportPoint2.Position))
                           .Then(() => AlienTransport1.WaitForDestinationReached(StartTransportPoint1))
                           .Then(() => AlienTransport2.WaitForDestinationReached(StartTransportPoint2))
                           .Then(() => Timers.Wait(1f))
                           .Then(() => View.ShowMissionCompleteDialog())
                           .Done(() => AudioManager.Shutdown())
                           .Then(() => View.ShowVictory())
                           .Done(() => Win());

            // This chain is separate from the main script, so the time limit keeps running no
            // matter which step the script has reached.
            WaitForTimeEnd().Then(() => View.ShowMissionTimeOutDialog())
                            .Done(() => AudioManager.Shutdown())
                            .Then(() => View.ShowDefeat().Done(result => Defeat(result)));
        }

        /// <summary>
        /// Both transport spawners are given the same wave index.
        /// </summary>
        void SpawnWave(int wave)
        {
            TransportSpawner1.SpawnWave(wave);
            TransportSpawner2.SpawnWave(wave);
        }
    }
}
