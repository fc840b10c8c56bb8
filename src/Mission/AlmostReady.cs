/*
 * Runs a scripted mission as one long promise chain: the player picks up a bonus container, builds
 * a turret and then a Kazarma, produces marines, watches an attack group, finds the enemy base and
 * destroys it. Awake creates the tooltip helper and the mission view. Run sets the starting
 * Karmium and unit groups, then starts both the main chain and a separate time-out chain that
 * leads to defeat. As steps advance, AvailableToProduce is swapped between the unit lists built in
 * the constructor. The Kazarma's UnitProduced event drives OnUnitProduced, which resolves the
 * WaitForMarines deferred that the main chain waits on.
 */
using Mars.ContextMenu;
using Mars.UI;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Mission
{
    public class AlmostReady : Mission
    {
        public override Missions MissionType { get { return Missions.AlmostReady; } }
        protected override int KarmiumMiningTime { get { return 1; } }
        protected override int KarmiumIncome { get { return 10; } }
        protected override float TimeLimit { get { return 1800; } }

        /// <summary>
        /// Delay given to Timers.Wait before an intro dialog is hidden and replaced by a standing
        /// objective; both Wait*Objective methods use it.
        /// </summary>
        private const float ObjectiveDialogTimeOut = 4;
        /// <summary>
        /// Number of marines that must exist beyond the count taken at the start of Run before
        /// WaitForMarines resolves.
        /// </summary>
        private const int MarinesToProduce = 6;
        private const int BazookasToProduce = 3;
        private const int KarmiumStartValue = 100;
        private const float SearchDistanceToContainer = 20f;

        public BaseUnit EnemyBase;
        public Placeholder TurretPlaceholder;
        public Placeholder BuildingPlaceholder;
        public BlueBonusContainer BonusContainer;

        public DestinationMarker MeetingPoint;
        public DestinationMarker TurretPlaceholderMarker;
        public DestinationMarker BuilderPlaceholderMarker;

        public UnitGroup2 PlayerBaseGroup;
        public UnitGroup2 EnemyBaseGroup;
        public UnitGroup2 BaseAttackGroup;
        public UnitGroup2 BonusContainerGroup;
        public UnitGroup2 ReinforcementGroup;

        /// <summary>
        /// Resolved only by OnUnitProduced once enough marines exist; the main chain waits on its
        /// promise after the marine menu tap.
        /// </summary>
        private Deferred WaitForMarines = new Deferred();
        private Deferred WaitForBazookas = new Deferred();
        private Kazarma Kazarma;
        /// <summary>
        /// Set to true in the chain after the Kazarma is built, and cleared once the marine target
        /// is reached, so later production no longer touches the objective.
        /// </summary>
        private bool IsWaitingForMarines;
        private bool IsWaitingForBazooka;
        /// <summary>
        /// Marines already on the map when Run starts, so that only newly produced marines count
        /// towards MarinesToProduce.
        /// </summary>
        private int MarinesCountAtStart;
        private ITooltip Tooltip;

        private UnitTypeList AvailableNothing;
        private UnitTypeList AvailableTurret;
        private UnitTypeList AvailableKazarma;
        private UnitTypeList AvailableMarine;
        private UnitTypeList AvailableBazooka;
        private UnitTypeList AvailableAll;
        private IAlmostReadyView View;

        /// <summary>
        /// Each list is one stage of what may be produced; the chain assigns them to
        /// AvailableToProduce in the order Nothing, Turret, Kazarma, Marine.
        /// </summary>
        public AlmostReady()
        {
            AvailableNothing = new UnitTypeList() { };
            AvailableTurret = new UnitTypeList() { Units.HumanTurret };
            AvailableKazarma = new UnitTypeList() { Units.Kazarma };
            AvailableMarine = new UnitTypeList() { Units.Marine };
            AvailableBazooka = new UnitTypeList() { Units.Bazooka };
            AvailableAll = new UnitTypeList() { Units.Marine, Units.Bazooka, Units.HumanTurret, Units.Kazarma };
        }

        protected override void Awake()
        {
            base.Awake();

            var viewFactory = CompositionRoot.GetViewFactory();
            var resourceManager = CompositionRoot.GetResourceManager();
            Tooltip = new Tooltip(ResourceManager, MissionUIRoot, viewFactory);
            // Registers this mission before the view prefab is created.
            CompositionRoot.SetCurrentMission(this);

            var viewObject = resourceManager.CreatePrefabInstance<Views>(Views.AlmostReadyView);
            View = viewObject.GetComponentAs<IAlmostReadyView>();
            View.SetParent(MissionUIRoot.DialogPanel);
        }

        public override void Run()
        {
            base.Run();

            Karmium = KarmiumStartValue;
            // Nothing may be produced until the turret step sets AvailableTurret.
            AvailableToProduce = AvailableNothing;
            PlayerBaseGroup.Enable();
            BaseAttackGroup.Disable();
            ReinforcementGroup.Enable();

            // Baseline for OnUnitProduced: with 2 marines at start, the target is reached at 2 + 6
            // = 8 marines.
            var foundUnits = UnitRepository.FindAll(new UnitTypeList() { Units.Marine } );
            MarinesCountAtStart = foundUnits.Count;

            StartKarmiumMining();

            UserInput.LockCamera();
            HUDView.HideInfoPanel();
            BonusContainer.ShowMarker(EUnitMarkers.DestinationBeacon);
            // Keeps the enemy base alive until the destroy objective is shown, where the chain
            // sets this back to false.
            EnemyBaseGroup.SetImmortal(true);
            GameCamera.MoveTo(BonusContainerGroup.GroupPivot);

            // Main mission flow. Each step starts after the one before it, so the step order is
            // the order the player sees. Camera locking, input and the production lists are
            // changed at fixed points between dialogs.
            Timers.Wait(1)
                .Then(() => HUDView.ShowInfoPanelAnimated())
                .Then(() => WaitContainerPickedObjective())
                .Done(() => BonusContainer.HideMarker(EUnitMarkers.DestinationBeacon))
                .Then(() => GameCamera.AnimatedMoveTo(TurretPlaceholderMarker.Position, 1))
                .Then(() => View.ShowTurretPlaceholderDialog())
                .Then(() => View.AddBuildTurretObjective())
                .Done(() => StartTimer())
                .Done(() => AvailableToProduce = AvailableTurret)
                .Then(() => Tooltip.ShowFingerTap((IClickable) TurretPlaceholder))
                .Then(() => View.HideDialog())
                .Then(() => TurretPlaceholder.ShowFingerTap(Units.HumanTurret))
                .Done(() => View.RemoveBuildTurretObjective())
                .Then(() => View.ShowKazarmaPlaceholderDialog())
                .Done(() => AvailableToProduce = AvailableKazarma)
                .Done(() => HumanArmy.DeselectAll())
                .Then(() => View.AddBuildKazarmaObjective())
                .Then(() => Tooltip.ShowFingerTap(BuildingPlaceholder))
                .Then(() => View.HideDialog())
                .Then(() => Tooltip.WaitForFingerTapOnMenu(BuildingPlaceholder, Units.Kazarma))
                .Done(SetKazarma)
                .Done(() => Kazarma.Fraction = Fractions.Neutral)
                .Done(() => View.RemoveBuildKazarmaObjective())
                .Done(() => IsWaitingForMarines = true)
                .Then(() => View.ShowBuildMarinesDialog())
                .Done(() => View.AddBuildMarinesObjective(MarinesToProduce))
                .Done(() => AvailableToProduce = AvailableMarine)
                .Done(() => Kazarma.Fraction = Fractions.Player)
                .Then(() => Tooltip.ShowFingerTap(Kazarma))
                .Then(() => Tooltip.WaitForFingerTapOnMenu(Kazarma, Units.Marine))
                .Then(() => WaitForMarines.Promise())
                .Done(() => Kazarma.HideMenu())
                .Done(() => View.RemoveBuildMarinesObjective())
                .Then(() => View.HideDialog())
                .Done(UserInput.Disable)
                .Done(() => BaseAttackGroup.Enable())
                .Done(UserInput.Enable)
                .Then(() => GameCamera.AnimatedMoveTo(MeetingPoint.Position, 1))
                .Done(() => BaseAttackGroup.AggressiveMove(TurretPlaceholderMarker.Position))
                .Then(() => View.ShowBaseAttackDialog())
                .Then(() => BaseAttackGroup.WaitForGroupDied())
                .Then(() => Timers.Wait(2))
                .Done(() => EnemyBaseGroup.Enable())
                .Done(() => EnemyBase.ShowMarker(EUnitMarkers.DestinationBeacon))
                .Done(() => View.ShowWayMarker(EnemyBase.Transform))
                .Done(() => UserInput.UnlockCamera())
                .Then(() => WaitBaseFoundObjective())
                .Done(() => UserInput.LockCamera())
                .Done(() => View.HideWayMarker())
                .Then(() => GameCamera.AnimatedMoveTo(EnemyBase.GroundPosition, 1))
                .Done(() => EnemyBase.HideMarker(EUnitMarkers.DestinationBeacon))
                .Done(() => UserInput.UnlockCamera())
                .Done(() => EnemyBase.ShowMarker(EUnitMarkers.TargetBeacon))
                .Then(() => View.ShowDestroyEnemyBaseDialog())
                .Then(() => View.AddDestroyEnemyBaseObjective())
                .Done(() => EnemyBaseGroup.SetImmortal(false))
                .Then(() => EnemyBaseGroup.WaitForLastMemberDying())
                .Then(() => View.RemoveDestroyEnemyBaseObjective())
                .Done(() => EnemyBase.HideMarker(EUnitMarkers.TargetBeacon))
                .Done(() => UserInput.Disable())
                .Done(() => HUDView.ShowLetterbox())
                .Then(() => GameCamera.AnimatedMoveTo(EnemyBase.GroundPosition, 1))
                .Then(() => Timers.Wait(2))
                .Done(() => AudioManager.Shutdown())
                .Then(() => HUDView.HideInfoPanelAnimated())
                .Then(() => View.ShowVictory())
                .Then(() => HUDView.HideLetterbox())
                .Done(() => Win());

            // Runs alongside the main chain: once the mission time runs out, the time-out dialog
            // is shown, then defeat, whatever stage the main chain has reached.
            WaitForTimeEnd()
                .Then(() => View.ShowTimeOutDialog())
                .Done(() => AudioManager.Shutdown())
                .Done(() => HUDView.HideInfoPanel())
                .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                .Done(() => HUDView.HideLetterbox());
        }

        /// <summary>
        /// Returns a deferred resolved after the container is collected. If the collision comes
        /// first, the dialog and resources hint are hidden and the container's Karmium is added.
        /// When the ObjectiveDialogTimeOut timer fires, its branch hides the dialog, adds a pick-up
        /// objective and waits for a collision before adding Karmium and removing the objective.
        /// </summary>
        private IPromise WaitContainerPickedObjective()
        {
            var result = new Deferred();
            var timerPromise = Timers.Wait(ObjectiveDialogTimeOut);
            var containerPromise = BonusContainer.WaitForCollide();

            HUDView.ShowResourcesHint();
            View.ShowPickContainerDialog();

            containerPromise
                .Done(() => Karmium += BonusContainer.Karmium)
                .Done(() => View.HideDialog())
                .Done(() => HUDView.HideResourcesHint())
                .Done(() => result.Resolve());

            timerPromise.Done(() => View.HideDialog())
                .Done(() => HUDView.HideResourcesHint())
                .Done(() => View.AddPickContainerObjective())
                .Then(() => BonusContainer.WaitForCollide() )
                .Done(() => Karmium += BonusContainer.Karmium )
                .Done(() => View.RemovePickContainerObjective())
                .Done(() => result.Resolve());

            Evtebex.Async.Deferred.Race(timerPromise, containerPromise);
            return result;
        }

        /// <summary>
        /// Same pattern as WaitContainerPickedObjective: the find-base dialog is shown first, and
        /// when the timer fires, a find-base objective is added and a fresh SearchForEnemyBase is
        /// awaited before it is removed and the result resolved.
        /// </summary>
        private IPromise WaitBaseFoundObjective()
        {
	    var result = new Deferred();
            var timerPromise = Timers.Wait(ObjectiveDialogTimeOut);
            var searchBasePromise = SearchForEnemyBase();

            View.ShowFindEnemyBaseDialog();

            searchBasePromise.Done(() => View.HideDialog())
		    .Done(() => result.Resolve());

            timerPromise.Done(() => View.HideDialog()) 
                .Then(() => View.AddFindBaseObjective())
                .Then(() => SearchForEnemyBase())
		.Then(() => View.RemoveFindBaseObjective())
            	.Done(() => result.Resolve());

            Evtebex.Async.Deferred.Race(timerPromise, searchBasePromise);
            return result;
        } 

        /// <summary>
        /// Must run before any marine is produced, so that OnUnitProduced is subscribed; the chain
        /// calls it right after the Kazarma menu tap. The Kazarma is taken from the placeholder's
        /// last built object.
        /// </summary>
        private void SetKazarma()
        {
            Kazarma = BuildingPlaceholder.LastBuilded.GetComponent<Kazarma>();
            Kazarma.UnitProduced += OnUnitProduced;
        }

        /// <summary>
        /// Called for every unit the Kazarma produces and recounts all marines on the map each
        /// time.
        /// </summary>
        private void OnUnitProduced(IUnit unit)
        {
            var foundUnits = UnitRepository.FindAll(new UnitTypeList() { Units.Marine });
            // Example: with 2 marines at start and 6 to produce, 8 or more found marines resolve
            // WaitForMarines and clear the flag.
            if (IsWaitingForMarines && foundUnits.Count >= MarinesCountAtStart + MarinesToProduce)
            {
                WaitForMarines.Resolve();
                IsWaitingForMarines = false;
            }
            // Otherwise shows the remaining count: with 5 found and 2 at start, 6 - 5 + 2 = 3
            // still to produce.
            if (IsWaitingForMarines)
            {
                View.ChangeBuildMarinesObjective(MarinesToProduce - foundUnits.Count + MarinesCountAtStart);
            }
        }

        /// <summary>
        /// Each call adds another UnitAtScreenDetector to this object, and its promise settles when
        /// EnemyBase is detected within SearchDistanceToContainer.
        /// </summary>
        private IPromise SearchForEnemyBase()
        {
            var detector = gameObject.MakeComponent<UnitAtScreenDetector>();
            return detector.WaitForUnitAtScreen(EnemyBase, SearchDistanceToContainer);
        }

    } // end class
} // end namespace
