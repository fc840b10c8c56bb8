/*
 * Runs one mission as promise chains that Run starts together. Three chains end in defeat: one
 * each for the player base, the marine hero and the helicopter hero, and each fires as soon as any
 * unit of its group dies. A main chain pans the camera, starts the timer, mining and spawners,
 * then waits for the green and then the blue container to be touched. It then spawns the leader,
 * sends it along its route, and wins once any leader unit dies. Add must supply the leader's
 * router before Run, because Run builds the route from it straight away.
 */
using System;
using Evtebex.Async;
using UnityEngine;
using Evtebex.Collections;
using Object = UnityEngine.Object;

namespace Mars.Mission
{
    public class WildWestRingleader : Mission, IRouterCollection
    {
        /// <summary>
        /// Run assigns this amount to Karmium, replacing whatever value the base class left.
        /// </summary>
        private const int StartKarmiumValue = 1200;

        public BlueBonusContainer BlueBonusContainer;

        public GreenBonusContainer GreenBonusContainer;

        public OrangeBonusContainer OrangeBonusContainer;

        /// <summary>
        /// Each event is a hook whose returned promise the chains wait on before going on. The
        /// default handler returns a resolved promise, so the chain does not stall when nothing is
        /// subscribed. Run passes these delegates into the chains as values, so only handlers
        /// subscribed before Run take part. When several handlers are subscribed, the chain waits
        /// only on the promise returned by the last one.
        /// </summary>
        public event Func<IPromise> MissionAccomplished = () => new Deferred().Resolve();

        public event Func<IPromise> MissionFailed = () => new Deferred().Resolve();

        public event Func<IPromise> MissionStarted = () => new Deferred().Resolve();

        public event Func<IPromise> MarineHeroDead = () => new Deferred().Resolve();

        public event Func<IPromise> HelicopterHeroDead = () => new Deferred().Resolve();

        public event Func<IPromise> PlayerBaseDestroyed = () => new Deferred().Resolve();

        public event Func<IPromise> GreenContainerCaptured = () => new Deferred().Resolve();

        public event Func<IPromise> BlueContainerCaptured = () => new Deferred().Resolve();

        public event Func<IPromise> LeaderDead = () => new Deferred().Resolve();

        public WildWestRingleader()
        {
            // Run copies this list into AvailableToProduce.
            AvailableAtStart = new UnitTypeList()
                {Units.Marine, Units.Bazooka, Units.Mortar, Units.Mech, Units.HumanTurret, Units.AntiAircraftGun, Units.Kazarma, Units.Factory};
        }

        public override Missions MissionType
        {
            get { return Missions.WildWestRingleader; }
        }

        protected override int KarmiumIncome { get { return 10; } }
        protected override int KarmiumMiningTime { get { return 1; } }
        protected override float TimeLimit { get { return 1800f; } }

        public UnitGroup LeaderGroup;

        public UnitGroup MarineHeroGroup;

        public UnitGroup HelicopterHeroGroup;

        public UnitGroup PlayerBaseGroup;

        public DestinationMarker DynoTarget;

        public UnitGroup AlienFactoryGroup;

        /// <summary>
        /// Set by Add and null until then; Run calls CreateRoute on it.
        /// </summary>
        IRouter LeaderRouter;

        protected override void Awake()
        {
            base.Awake();

            CompositionRoot.SetCurrentMission(this);
        }

        ZeroList<Units> AvailableAtStart;

        ZeroList<EndlessSpawner> Spawners;

        public override void Run()
        {
            base.Run();

            Analytics.StartMission(MissionType);

            Karmium = StartKarmiumValue;
            AvailableToProduce = AvailableAtStart;

            AlienFactoryGroup.Spawn();

            // Collected at Run time, so TurnOnSpawners starts only the spawners that exist at this
            // moment.
            Spawners = new ZeroList<EndlessSpawner>(FindObjectsOfType<EndlessSpawner>());

            // Each container pays its Karmium once, when its collide promise resolves, whether or
            // not the main chain has reached it. The green and blue containers are awaited again
            // in the main chain.
            GreenBonusContainer.WaitForCollide().Done(()=>Karmium+= GreenBonusContainer.Karmium);
            BlueBonusContainer.WaitForCollide().Done(()=>Karmium+= BlueBonusContainer.Karmium);
            OrangeBonusContainer.WaitForCollide().Done(()=>Karmium+= OrangeBonusContainer.Karmium);

            var leaderRoute = LeaderRouter.CreateRoute();

            PlayerBaseGroup.Spawn()
                .Then(PlayerBaseGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot, 1))
                .Then(() => Timers.Wait(1))
                .Then(PlayerBaseDestroyed)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);

            // Unlike the base chain, the hero chains make the other groups immortal before the
            // failure handlers run.
            MarineHeroGroup.Spawn()
                .Then(MarineHeroGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1))
                .Then(()=>Timers.Wait(1))
                .Then(MarineHeroDead)
                .Done(()=>LeaderGroup.SetImmortal(true))
                .Done(()=>HelicopterHeroGroup.SetImmortal(true))
                .Done(()=>PlayerBaseGroup.SetImmortal(true))
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);


            HelicopterHeroGroup.Spawn()
                .Then(HelicopterHeroGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(HelicopterHeroGroup.GroupPivot, 1))
                .Then(()=>Timers.Wait(1))
                .Then(HelicopterHeroDead)
                .Done(()=>LeaderGroup.SetImmortal(true))
                .Done(()=>MarineHeroGroup.SetImmortal(true))
                .Done(()=>PlayerBaseGroup.SetImmortal(true))
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);




            // Snaps the camera to the base so that the opening pan to the green container starts
            // from there.
            GameCamera.MoveTo(PlayerBaseGroup.GroupPivot);

            // The main chain's steps run strictly in order: pan, MissionStarted, then timer,
            // mining and spawners, then the green capture, a pan to blue, GreenContainerCaptured,
            // and the blue capture. The leader spawns only after that. Its first unit then takes
            // leaderRoute, and its death leads to the win.
            GameCamera
                .AnimatedMoveTo(GreenBonusContainer.GroundPosition, 1)
                .Then(MissionStarted)
                .Done(StartTimer)
                .Done(StartKarmiumMining)
                .Done(TurnOnSpawners)
                .Then(GreenBonusContainer.WaitForCollide)
                .Then(() => GameCamera.AnimatedMoveTo(BlueBonusContainer.GroundPosition, 1))
                .Then(GreenContainerCaptured)
                .Then(BlueBonusContainer.WaitForCollide)
                .Then(LeaderGroup.Spawn)
                .Then(() => GameCamera.AnimatedMoveTo(LeaderGroup.GroupPivot, 1))

                .Then(BlueContainerCaptured)
                .Done(()=>LeaderGroup.Units[0].AggressiveMove(leaderRoute))
                .Then(LeaderGroup.WaitForAnyDead)
                .Then(() => GameCamera.AnimatedMoveTo(LeaderGroup.GroupPivot, 1))
                .Then(()=>Timers.Wait(1))
                .Then(LeaderDead)
                .Done(()=>PlayerBaseGroup.SetImmortal(true))
                .Done(()=>MarineHeroGroup.SetImmortal(true))
                .Done(()=>HelicopterHeroGroup.SetImmortal(true))
                .Done(AudioManager.Shutdown)
                .Then(MissionAccomplished)
                .Done(Win);
        }

        /// <summary>
        /// Called from the main chain once the MissionStarted handlers resolve.
        /// </summary>
        private void TurnOnSpawners()
        {
            foreach (var spawner in Spawners)
            {
                spawner.StartSequence();
            }
        }

        /// <summary>
        /// Only the last router added is kept.
        /// </summary>
        public void Add(IRouter router)
        {
            LeaderRouter = router;
        }
    }
}
