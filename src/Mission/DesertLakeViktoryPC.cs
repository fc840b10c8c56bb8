/*
 * Scripts a guided mission that unlocks one build option at a time: a turret, then a Kazarma, then
 * six marines and three bazookas, then everything. Run drives one long promise chain through these
 * steps. The chain continues through an alien attack on the turret spot, a bonus container search
 * and defence, and a final enemy base assault that ends in Win. A separate chain waits for the
 * time limit and ends in Defeat. The events let outside listeners react at each stage; the
 * Func<IPromise> ones are passed to Then, so the chain can wait on the promise they return.
 * OnUnitProduced tracks production and resolves WaitForMarines and WaitForBazookas.
 */
using System;
using UnityEngine;
using Mars;
using Mars.Mission;
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;
using Mars.ContextMenu;
using Mars.UI;

namespace Mars.Mission
{

    public class DesertLakeViktoryPC : Mission
    {
        /// <summary>
        /// Checked against every marine and bazooka in UnitRepository, not only the units made by
        /// the Kazarma.
        /// </summary>
        const int MarinesToProduce = 6;
        const int BazookasToProduce = 3;
        const int KarmiumStartValue = 2000;
        /// <summary>
        /// Distance passed to the on-screen detector when searching for BonusContainer.
        /// </summary>
        const float SearchDistanceToContainer = 25;

        public Placeholder TurretPlaceholder;
        public Placeholder BuildingPlaceholder;
        public BlueBonusContainer BonusContainer;
        public DestinationMarker EnemyBaseMarker;
        public DestinationMarker BonusContainerMaker;
        public DestinationMarker TurretPlaceholderMarker;
        public DestinationMarker BuilderPlaceholderMarker;
        public UnitGroup EnemyBaseGroup;
        public UnitGroup BaseAttackGroup;
        public UnitGroup BonusAttackGroup;
        public UnitGroup BonusContainerGroup;
        public EndlessSpawner AlienSpawner;

        /// <summary>
        /// Set by SetKazarma from the building the player placed on BuildingPlaceholder; null until
        /// then.
        /// </summary>
        Kazarma Kazarma;

        /// <summary>
        /// Let OnUnitProduced track each count only during its own step. Each flag is cleared once
        /// its deferred resolves.
        /// </summary>
        bool IsWaitingForMarines;
        bool IsWaitingForBazooka;

        ITooltip Tooltip;

        /// <summary>
        /// Swapped into AvailableToProduce as the mission advances, in this order: turret, Kazarma,
        /// marine, bazooka, then AvailableAll.
        /// </summary>
        private UnitTypeList AvailableTurret;
        private UnitTypeList AvailableKazarma;
        private UnitTypeList AvailableMarine;
        private UnitTypeList AvailableBazooka;
        private UnitTypeList AvailableAll;

        /// <summary>
        /// Each event starts with a handler that returns an already resolved Deferred, so raising
        /// it with no subscribers still gives a promise. A multicast Func returns the value of the
        /// last handler invoked, so a listener added later supplies the promise instead of the
        /// default handler.
        /// </summary>
        public event Func<IPromise> MissionAccomplished = () => new Deferred().Resolve();
        public event Func<IPromise> MissionFailed = () => new Deferred().Resolve();
        public event Func<IPromise> MissionTimerEnded = () => new Deferred().Resolve();
        public event Action MissionStarting = delegate { };
        public event Func<IPromise> MissionStarted = () => new Deferred().Resolve();
        public event Func<IPromise> TurretBuilded = () => new Deferred().Resolve();
        public event Func<IPromise> KazarmaBuilded = () => new Deferred().Resolve();
        public event Func<IPromise> BaseAttackDefeated = () => new Deferred().Resolve();
        public event Func<IPromise> EnemyBaseDestroyed = () => new Deferred().Resolve();
        public event Action<Transform> ContainerShowed = delegate { };
        public event Action ContainerFound = delegate { };
        public event Func<IPromise> ContainerReaching = () => new Deferred().Resolve();
        public event Func<IPromise> ContainerReached = () => new Deferred().Resolve();
        public event Func<IPromise> BonusAttackDefeated = () => new Deferred().Resolve();
        public event Func<IPromise> EnemyBaseAttacking = () => new Deferred().Resolve();
        public event Func<IPromise> MarinesProduced = () => new Deferred().Resolve();
        public event Func<IPromise> BazookasProduced = () => new Deferred().Resolve();

        Deferred DeferredTurretSelect = new Deferred();

        /// <summary>
        /// Resolved by OnUnitProduced when the required count is reached. The Run chain waits on
        /// their promises before hiding the Kazarma menu.
        /// </summary>
        Deferred WaitForMarines = new Deferred();
        Deferred WaitForBazookas = new Deferred();

        public DesertLakeViktoryPC()
        {
            AvailableTurret = new UnitTypeList()
            {
                Units.HumanTurret,
            };

            AvailableKazarma = new UnitTypeList()
            {
                Units.Kazarma,
            };

            AvailableMarine = new UnitTypeList()
            {
                Units.Marine,
            };

            AvailableBazooka = new UnitTypeList()
            {
                Units.Bazooka,
            };

            AvailableAll = new UnitTypeList()
            {
                Units.Marine,
                Units.Bazooka,
                Units.HumanTurret,
                Units.Kazarma,
            };
        }

        public override Missions MissionType
        {
            get
            {
                return Missions.DesertLakeVictory;
            }
        }

        protected override int KarmiumIncome
        {
            get
            {
                return 10;
            }
        }

        protected override int KarmiumMiningTime
        {
            get
            {
                return 1;
            }
        }

        protected override float TimeLimit
        {
            get
            {
                // 30 * 60f evaluates to 1800f.
                return 30 * 60f;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            var viewFactory = CompositionRoot.GetViewFactory();
            // The tooltip is created here, before Run, because the first build step in the chain
            // uses it for finger-tap hints.
            Tooltip = new Tooltip(ResourceManager, MissionUIRoot, viewFactory);

            CompositionRoot.SetCurrentMission(this);
        }

        public override void Run()
        {
            base.Run();
            Analytics.StartMission(MissionType);
            MissionStarting();
            // Starting Karmium is 2000. Only HumanTurret can be built until the turret step
            // completes.
            Karmium = KarmiumStartValue;
            AvailableToProduce = AvailableTurret;
            // The container starts hidden, but its collide callback is attached now, so its
            // Karmium is added when it is later touched.
            BonusContainer.gameObject.SetActive(false);
            BonusContainer.WaitForCollide().Done(() => Karmium += BonusContainer.Karmium);

            // Between stages the chain disables input and clears the selection while the camera
            // moves. AvailableToProduce is widened one step at a time. IsWaitingForMarines is set
            // before KazarmaBuilded, so marine production is counted from the start.
            GameCamera.AnimatedMoveTo(TurretPlaceholderMarker.Position, 1f)
                .Then(MissionStarted)
                .Done(StartTimer)

                // Turret
                .Then(() => Tooltip.ShowFingerTap(TurretPlaceholder))
                .Then(() => Tooltip.WaitForFingerTapOnMenu(TurretPlaceholder, Units.HumanTurret))
                .Then(TurretBuilded)
                .Done(() => AvailableToProduce = AvailableKazarma)
                .Done(() => HumanArmy.DeselectAll())

                // Kazarma
                .Then(() => GameCamera.AnimatedMoveTo(BuilderPlaceholderMarker.Position, 1f))
                .Then(() => Tooltip.ShowFingerTap(BuildingPlaceholder))
                .Then(() => Tooltip.WaitForFingerTapOnMenu(BuildingPlaceholder, Units.Kazarma))
                .Done(SetKazarma)
                .Done(() => IsWaitingForMarines = true)
                .Then(KazarmaBuilded)
                .Done(() => AvailableToProduce = AvailableMarine)
                .Then(() => Tooltip.ShowFingerTap(Kazarma))
                .Done(() => Kazarma.ShowItemCount(Units.Marine, MarinesToProduce))
                .Then(() => Tooltip.WaitForFingerTapOnMenu(Kazarma, Units.Marine))
                .Then(WaitForMarines.Promise)
                .Done(() => Kazarma.HideMenu())
                .Then(MarinesProduced)
                .Done(() => AvailableToProduce = AvailableBazooka)
                .Done(() => IsWaitingForBazooka = true)

                // Bazooka
                .Then(() => Tooltip.ShowFingerTap(Kazarma))
                .Done(() => Kazarma.ShowItemCount(Units.Bazooka, BazookasToProduce))
                .Then(() => Tooltip.WaitForFingerTapOnMenu(Kazarma, Units.Bazooka))
                .Then(WaitForBazookas.Promise)
                .Done(() => Kazarma.HideMenu())
                .Done(() => AvailableToProduce = AvailableAll)

                // Alien base attack
                .Done(UserInput.Disable)
                .Then(BaseAttackGroup.Spawn)
                .Done(() => HumanArmy.DeselectAll())
                .Then(() => GameCamera.AnimatedMoveTo(BaseAttackGroup.GroupPivot, 1f))
                .Then(BazookasProduced)
                .Done(UserInput.Disable)
                .Then(() => GameCamera.AnimatedMoveTo(TurretPlaceholderMarker.Position, 1f))
                .Then(() => BaseAttackGroup.AggressiveMove(TurretPlaceholderMarker.Position))
                .Done(UserInput.Enable)
                .Then(BaseAttackGroup.WaitForDeath)
                .Then(() => Timers.Wait(2f))

                // Bonus quest
                .Then(BonusContainerGroup.Spawn)
                .Then(BaseAttackDefeated)
                .Done(() => ContainerShowed(BonusContainer.transform))
                .Done(BonusContainerMaker.Show)
                .Then(SearchForBonusContainer)
                .Done(BonusContainerMaker.Hide)
                .Done(UserInput.Disable)
                .Done(() => HumanArmy.DeselectAll())
                .Then(() => GameCamera.AnimatedMoveTo(BonusContainer.GroundPosition, 0.5f))
                .Done(UserInput.Enable)
                .Done(ContainerFound)
                .Then(ContainerReaching)
                .Then(BonusContainer.WaitForCollide)
                .Then(() => BonusAttackGroup.Spawn())
                .Then(() => BonusAttackGroup.AggressiveMove(BonusContainerMaker.Position))
                .Then(ContainerReached)
                .Then(BonusAttackGroup.WaitForDeath)
                .Then(() => Timers.Wait(2f))
                .Then(BonusAttackDefeated)

                // Final part
                .Then(() => EnemyBaseGroup.Spawn())
                .Done(() => HumanArmy.DeselectAll())
                .Done(UserInput.Disable)
                .Then(() => GameCamera.AnimatedMoveTo(EnemyBaseMarker.Position, 1f))
                .Done(EnemyBaseMarker.Show)
                .Then(EnemyBaseAttacking)
                .Done(EnemyBaseMarker.Hide)
                .Done(UserInput.Enable)
                .Done(AlienSpawner.StartSequence)
                .Then(() => EnemyBaseGroup.WaitForDeath())
                .Then(() => Timers.Wait(2f))
                .Then(EnemyBaseDestroyed)
                .Done(AudioManager.Shutdown)
                .Then(MissionAccomplished)
                .Done(Win);

            // Runs alongside the main chain from the start of Run. When the time limit ends,
            // listeners get MissionTimerEnded and then MissionFailed; after that audio is shut
            // down and Defeat runs.
            WaitForTimeEnd()
                .Then(MissionTimerEnded)
                .Done(AudioManager.Shutdown)
                .Then(MissionFailed)
                .Done(Defeat);
        }

        /// <summary>
        /// Must run after the Kazarma is built on BuildingPlaceholder, because it reads
        /// LastBuilded. It also subscribes OnUnitProduced to that Kazarma.
        /// </summary>
        private void SetKazarma()
        {
            Kazarma = BuildingPlaceholder.LastBuilded.GetComponent<Kazarma>();
            Kazarma.UnitProduced += OnUnitProduced;
        }

        /// <summary>
        /// Recounts all marines and bazookas each time a unit is produced. Example: 6 marines are
        /// required and 4 exist, so the Kazarma shows 2 remaining. When the sixth appears,
        /// WaitForMarines resolves and the flag is cleared, so no count is shown. Bazookas follow
        /// the same rule with a target of 3.
        /// </summary>
        void OnUnitProduced(IUnit unit)
        {
            var marines = UnitRepository.FindAll(new UnitTypeList() { Units.Marine });
            // The flag is cleared here, so the remaining-count display below is skipped once the
            // target is met.
            if (IsWaitingForMarines && marines.Count >= MarinesToProduce)
            {
                WaitForMarines.Resolve();
                IsWaitingForMarines = false;
            }
            if (IsWaitingForMarines)
            {
                Kazarma.ShowItemCount(Units.Marine, MarinesToProduce - marines.Count);
            }
            var bazookas = UnitRepository.FindAll(new UnitTypeList() { Units.Bazooka });
            if (IsWaitingForBazooka && bazookas.Count >= BazookasToProduce)
            {
                WaitForBazookas.Resolve();
                IsWaitingForBazooka = false;
            }
            if (IsWaitingForBazooka)
            {
                Kazarma.ShowItemCount(Units.Bazooka, BazookasToProduce - bazookas.Count);
            }
        }

        /// <summary>
        /// Gets a UnitAtScreenDetector on this object through MakeComponent and returns its
        /// promise. The chain waits on that promise before hiding the container marker.
        /// </summary>
        private IPromise SearchForBonusContainer()
        {
            var detector = this.MakeComponent<UnitAtScreenDetector>();
            return detector.WaitForUnitAtScreen(BonusContainer, SearchDistanceToContainer);
        }
    }
}
