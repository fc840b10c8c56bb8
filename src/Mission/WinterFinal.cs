/*
 * Runs a mission in which an alien transport group drives through three markers in turn, and
 * killing any of its units wins. The mission is lost if any unit of the player base or of any of
 * the four hero groups dies, or if the timer runs out. Run wires up every chain. Update then polls
 * the health of the transport's first unit each frame. The first time that unit is below max
 * health, a one-shot deferred resolves and starts the transport's own spawner. Every other spawner
 * found in Awake starts five seconds after the intro returns to the base.
 */
using System;
using System.Collections.Generic;
using Evtebex.Async;
using UnityEngine;

namespace Mars.Mission
{
    public class WinterFinal : Mission
    {
        private const float MissionDebriefingTime = 7.0f;

        private const int StartKarmiumValue = 1200;

        public BlueBonusContainer BlueBonusContainer;

        public GreenBonusContainer GreenBonusContainer;

        public OrangeBonusContainer OrangeBonusContainer;

        public UnitGroup PlayerBaseGroup;

        public UnitGroup AlienTransportGroup;

        public UnitGroup MechHeroGroup;

        public UnitGroup TankHeroGroup;

        public UnitGroup MarineHeroGroup;

        public UnitGroup HelicopterHeroGroup;

        public DestinationMarker TransportTarget1;

        public DestinationMarker TransportTarget2;

        public DestinationMarker TransportTarget3;

        public EndlessSpawner AlienTransportSpawner;

        /// <summary>
        /// Null before Run and again after the first damage, so it resolves at most once.
        /// </summary>
        private Deferred TransportDamaged;

        private List<EndlessSpawner> Spawners;

        private Deferred DeferredMissionWin;
        private Evtebex.Collections.ZeroList<Units> AvailableAtStart;

        /// <summary>
        /// Each event is a hook whose returned promise the chains wait on; the default returns a
        /// resolved promise so chains go on with no subscriber. Run passes these delegates as
        /// values, so only handlers subscribed before Run are used. With several subscribers, only
        /// the last handler's promise is waited on.
        /// </summary>
        public event Func<IPromise> MissionAccomplished = () => new Deferred().Resolve();

        public event Func<IPromise> MissionFailed = () => new Deferred().Resolve();

        public event Func<IPromise> MissionStarted = () => new Deferred().Resolve();

        public event Func<IPromise> AlienTransportDestroyed = () => new Deferred().Resolve();

        public event Func<IPromise> PlayerBaseDestroyed = () => new Deferred().Resolve();

        public event Func<IPromise> HelicopterHeroDead = () => new Deferred().Resolve();

        public event Func<IPromise> MarineHeroDead = () => new Deferred().Resolve();

        public event Func<IPromise> TankHeroDead = () => new Deferred().Resolve();

        public event Func<IPromise> MechHeroDead = () => new Deferred().Resolve();

        public event Func<IPromise> MissionTimerEnded = () => new Deferred().Resolve();

        public WinterFinal()
        {
            AvailableAtStart = new UnitTypeList()
                {Units.Marine, Units.Bazooka, Units.Mortar, Units.Mech, Units.HumanTurret, Units.AntiAircraftGun, Units.Kazarma, Units.Factory,Units.Helicopter};
        }

        public override Missions MissionType
        {
            get { return Missions.WinterFinal; }
        }

        protected override int KarmiumIncome { get { return 10; } }
        protected override int KarmiumMiningTime { get { return 1; } }
        protected override float TimeLimit { get { return 1800f; } }

        protected override void Awake()
        {
            base.Awake();

            // Collected in Awake, so the list includes AlienTransportSpawner, which TurnOnSpawners
            // skips.
            Spawners = new List<EndlessSpawner>(UnityEngine.Object.FindObjectsOfType<EndlessSpawner>());

            CompositionRoot.SetCurrentMission(this);
        }

        public override void Run()
        {
            base.Run();

            Analytics.StartMission(MissionType);

            Karmium = StartKarmiumValue;
            AvailableToProduce = AvailableAtStart;

            AlienTransportGroup.Spawn()
                .Then(AlienTransportGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(AlienTransportGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(AlienTransportDestroyed)
                .Done(AudioManager.Shutdown)
                .Then(MissionAccomplished)
                .Done(Win);

            // Creating the deferred here arms TrackTransport; before this call, Update does no
            // health checks.
            WaitForTransportDamaged().Done(AlienTransportSpawner.StartSequence);

            PlayerBaseGroup.Spawn()
                .Then(PlayerBaseGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(PlayerBaseDestroyed)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);

            // The death promise is kept apart from its camera and defeat steps so it can also be
            // passed to Race.
            var marineHeroDeadPromise = MarineHeroGroup.Spawn()
                .Then(MarineHeroGroup.WaitForAnyDead);
            marineHeroDeadPromise
                .Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(MarineHeroDead)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);

            var helicopterHeroDeadPromise = HelicopterHeroGroup.Spawn()
                .Then(HelicopterHeroGroup.WaitForAnyDead);
            helicopterHeroDeadPromise
                .Then(() => GameCamera.AnimatedMoveTo(HelicopterHeroGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(HelicopterHeroDead)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);

            var tankHeroDeadPromise = TankHeroGroup.Spawn()
                .Then(TankHeroGroup.WaitForAnyDead);
            tankHeroDeadPromise
                .Then(() => GameCamera.AnimatedMoveTo(TankHeroGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(TankHeroDead)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);

            var mechHeroDeadPromise = MechHeroGroup.Spawn()
                .Then(MechHeroGroup.WaitForAnyDead);
            mechHeroDeadPromise
                .Then(() => GameCamera.AnimatedMoveTo(MechHeroGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(MechHeroDead)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);

            Deferred.Race(
                marineHeroDeadPromise,
                helicopterHeroDeadPromise,
                tankHeroDeadPromise,
                mechHeroDeadPromise);

            BlueBonusContainer.WaitForCollide().Done(() => Karmium += BlueBonusContainer.Karmium);
            GreenBonusContainer.WaitForCollide().Done(() => Karmium += GreenBonusContainer.Karmium);
            OrangeBonusContainer.WaitForCollide().Done(() => Karmium += OrangeBonusContainer.Karmium);

            GameCamera.MoveTo(PlayerBaseGroup.GroupPivot);

            // Input stays off while the intro pans to the transport and back, and UserInput.Enable
            // in the chain below turns it on again.
            UserInput.Disable();

            // The chain waits 1 s, pans to the transport, runs MissionStarted, and pans back to
            // the base. It then enables input and schedules the spawners 5 s later without waiting
            // for that delay. Mining and the timer start next. The transport is then moved to each
            // marker in turn, and each Move is issued only after the previous destination is
            // reached.
            Timers.Wait(1).Then(() => GameCamera.AnimatedMoveTo(AlienTransportGroup.GroupPivot, 1))
                .Then(MissionStarted)
                .Then(() => GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot, 1))
                .Done(UserInput.Enable)
                .Done(() => Timers.Wait(5)
                    .Done(TurnOnSpawners))
                .Done(StartKarmiumMining)
                .Done(StartTimer)
                .Done(() => AlienTransportGroup.Move(TransportTarget1.Position))
                .Then(() => AlienTransportGroup.WaitForDestinationReached(TransportTarget1))
                .Done(() => AlienTransportGroup.Move(TransportTarget2.Position))
                .Then(() => AlienTransportGroup.WaitForDestinationReached(TransportTarget2))
                .Done(() => AlienTransportGroup.Move(TransportTarget3.Position))
                .Then(() => AlienTransportGroup.WaitForDestinationReached(TransportTarget3));

            // If the timer runs out first, the mission ends in defeat.
            WaitForTimeEnd()
                .Then(MissionTimerEnded)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);
        }

        protected override void Update()
        {
            base.Update();

            TrackTransport();
        }

        /// <summary>
        /// The transport's spawner is left out here because it starts only once the transport takes
        /// damage.
        /// </summary>
        private void TurnOnSpawners()
        {
            foreach (var spawner in Spawners)
            {
                if (spawner != AlienTransportSpawner)
                {
                    spawner.StartSequence();
                }
            }
        }

        /// <summary>
        /// Replaces any earlier deferred, so a second call would leave the earlier promise
        /// unresolved.
        /// </summary>
        private IPromise WaitForTransportDamaged()
        {
            TransportDamaged = new Deferred();
            return TransportDamaged.Promise();
        }

        /// <summary>
        /// Only the group's first unit is checked, so Units[0] must exist on every frame while
        /// TransportDamaged is non-null.
        /// </summary>
        private void TrackTransport()
        {
            if (TransportDamaged != null)
            {
                TrackTransportHealth(AlienTransportGroup.Units[0], ref TransportDamaged);
            }
        }

        /// <summary>
        /// Passing by ref lets the null assignment clear the field itself. For example, health 450
        /// against max 500 resolves the deferred and nulls the field, so later frames skip the
        /// check. Health equal to max does not count as damage.
        /// </summary>
        private void TrackTransportHealth(IUnit unit, ref Deferred damaged)
        {
            if (unit.Health < unit.Properties.Get<GameProperties.MaxHealth>().Value)
            {
                damaged.Resolve();
                damaged = null;
            }
        }
    }
}
