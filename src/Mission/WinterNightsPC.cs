/*
 * Runs one mission as a set of promise chains that Run builds in a single pass. Run resets Karmium
 * and the producible units, spawns the alien base and the player groups, and wires each player
 * group so that its first death leads to Defeat; a timeout leads to Defeat as well. A separate
 * chain plays an intro over four alien base markers, then starts play and ends in Win when the
 * alien base group dies. Each stage raises a public event and waits on the promise that event
 * returns.
 */
using Evtebex.Async;
using Evtebex.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Mars.Mission
{
    public class WinterNightsPC : Mission
    {
        /// <summary>
        /// Karmium balance set at the start of Run, before any bonus container can add to it.
        /// </summary>
        private const int StartKarmiumValue = 3000;

        public UnitGroup PlayerBaseGroup;
        public UnitGroup TankHeroGroup;
        public UnitGroup MechHeroGroup;
        public UnitGroup MarineHeroGroup;
        public UnitGroup HelicopterHeroGroup;
        public UnitGroup AlienBaseGroup;

        public DestinationMarker AlienBaseMarker1;
        public DestinationMarker AlienBaseMarker2;
        public DestinationMarker AlienBaseMarker3;
        public DestinationMarker AlienBaseMarker4;
        public BlueBonusContainer   BlueBonusContainer;
        public GreenBonusContainer  GreenBonusContainer;
        public OrangeBonusContainer OrangeBonusContainer;

        private List<EndlessSpawner> Spawners;

        /// <summary>
        /// Each event starts with a handler that returns an already resolved Deferred, so a chain
        /// waiting on it goes straight on when nobody subscribes. With several subscribers,
        /// invoking a Func delegate returns only the last handler's promise, so only that promise
        /// is waited on.
        /// </summary>
        public event Func<IPromise> MissionAccomplished = () => new Deferred().Resolve();
        public event Func<IPromise> MissionFailed = () => new Deferred().Resolve();
        public event Func<IPromise> MissionStarted = () => new Deferred().Resolve();

        public event Func<IPromise> AlienBaseSpawned = () => new Deferred().Resolve();
        public event Func<IPromise> AlienBaseDestroyed = () => new Deferred().Resolve();

        public event Func<IPromise> PlayerBaseDestroyed = () => new Deferred().Resolve();

        public event Func<IPromise> HelicopterHeroDead = () => new Deferred().Resolve();
        public event Func<IPromise> MarineHeroDead     = () => new Deferred().Resolve();
        public event Func<IPromise> TankHeroDead       = () => new Deferred().Resolve();
        public event Func<IPromise> MechHeroDead       = () => new Deferred().Resolve();

        public event Func<IPromise> MissionTimeOut = () => new Deferred().Resolve();
        
        private Deferred DeferredMissionWin;
        private ZeroList<Units> AvailableAtStart;

        public WinterNightsPC()
        {
            // Unit types the player may produce; Run assigns this list to AvailableToProduce each
            // time it starts.
            AvailableAtStart = new UnitTypeList
            {
                Units.Marine,
                Units.Bazooka,
                Units.Mortar,
                Units.Mech,
                Units.Helicopter,
                Units.HumanTurret,
                Units.AntiAircraftGun,
                Units.Kazarma,
                Units.Factory,
            };
        }


        public override Missions MissionType { get { return Missions.WinterNights; } }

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
            // 30 * 60 gives 1800. StartTimer is only called near the end of the intro chain in
            // Run.
            get { return 30 * 60; }
        }


        protected override void Awake()
        {
            base.Awake();
            // Registration happens after the base Awake has run and before Run is called.
            CompositionRoot.SetCurrentMission(this);
        }

        public override void Run()
        {
            base.Run();
            Analytics.StartMission(MissionType);
            
            Karmium = StartKarmiumValue;
            AvailableToProduce = AvailableAtStart;
            AlienBaseGroup.Spawn();
            // Collects the EndlessSpawner objects present when Run executes. TurnOnSpawners,
            // reached later in the intro chain, starts only the spawners in this list.
            Spawners = new List<EndlessSpawner>(FindObjectsOfType<EndlessSpawner>());
            // The base and each hero group follow the same pattern. After spawning, the first
            // death in the group moves the camera there, waits one second, raises the group's
            // event, shuts audio down, raises MissionFailed and calls Defeat. Events passed to
            // Then are read here in Run, so handlers subscribed after Run are not part of these
            // chains.
            PlayerBaseGroup
                .Spawn()
                .Then(PlayerBaseGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(PlayerBaseDestroyed)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);

            MarineHeroGroup
                .Spawn()
                .Then(MarineHeroGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(MarineHeroDead)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);
            HelicopterHeroGroup
                .Spawn()
                .Then(HelicopterHeroGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(HelicopterHeroGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(HelicopterHeroDead)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);

            TankHeroGroup
                .Spawn()
                .Then(TankHeroGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(TankHeroGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(TankHeroDead)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);

            MechHeroGroup
                .Spawn()
                .Then(MechHeroGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(MechHeroGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(MechHeroDead)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);
            

            // Each container adds its own Karmium value once its collide promise completes; the
            // amount is read at that moment.
            BlueBonusContainer.WaitForCollide().Done(() => { Karmium += BlueBonusContainer.Karmium; });
            GreenBonusContainer.WaitForCollide().Done(() => { Karmium += GreenBonusContainer.Karmium; });
            OrangeBonusContainer.WaitForCollide().Done(() => { Karmium += OrangeBonusContainer.Karmium; });

            // The camera jumps to the base without animation; the intro then animates it to the
            // marine hero group.
            GameCamera.MoveTo(PlayerBaseGroup.GroupPivot);
            // With input disabled and the four markers shown, the camera stops for one second at
            // each marker in turn and returns to the marine heroes. The markers are then hidden
            // and input is enabled before the spawners, mining and StartTimer begin. The wait for
            // the alien base's death is attached only after those steps.
            GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1)
                      .Then(MissionStarted)
                      .Done(UserInput.Disable)
                      .Done(AlienBaseMarker1.Show)
                      .Done(AlienBaseMarker2.Show)
                      .Done(AlienBaseMarker3.Show)
                      .Done(AlienBaseMarker4.Show)
                      .Then(() => GameCamera.AnimatedMoveTo(AlienBaseMarker1.Position, 1))
                      .Then(() => Timers.Wait(1))
                      .Then(() => GameCamera.AnimatedMoveTo(AlienBaseMarker2.Position, 1))
                      .Then(() => Timers.Wait(1))
                      .Then(() => GameCamera.AnimatedMoveTo(AlienBaseMarker3.Position, 1))
                      .Then(() => Timers.Wait(1))
                      .Then(() => GameCamera.AnimatedMoveTo(AlienBaseMarker4.Position, 1))
                      .Then(() => Timers.Wait(1))
                      .Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1))
                      .Done(AlienBaseMarker1.Hide)
                      .Done(AlienBaseMarker2.Hide)
                      .Done(AlienBaseMarker3.Hide)
                      .Done(AlienBaseMarker4.Hide)
                      .Then(AlienBaseSpawned)
                      .Done(UserInput.Enable)
                      .Done(TurnOnSpawners)
                      .Done(StartKarmiumMining)
                      .Done(StartTimer)
                      .Then(AlienBaseGroup.WaitForDeath)
                      .Then(() => GameCamera.AnimatedMoveTo(AlienBaseGroup.GroupPivot, 1))
                      .Then(() => Timers.Wait(1))
                      .Then(AlienBaseDestroyed)
                      .Done(AudioManager.Shutdown)
                      .Then(MissionAccomplished)
                      .Done(Win);

            // The timeout chain is built alongside the others and reaches Defeat through
            // MissionTimeOut and MissionFailed.
            WaitForTimeEnd()
                .Then(MissionTimeOut)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);
        }

        /// <summary>
        /// Called once from the intro chain; Run must already have filled Spawners.
        /// </summary>
        private void TurnOnSpawners()
        {
            foreach (var spawner in Spawners)
            {
                spawner.StartSequence();
            }
        }
    }
}
