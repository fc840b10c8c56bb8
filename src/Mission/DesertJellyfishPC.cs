/*
 * Runs a scripted mission. The run opens with a camera tour of three bonus containers. The player
 * then collects them in a fixed order, green, blue and orange, and each one adds Karmium. After
 * that comes a barrier cutscene, a move to a marked destination, and a staged fight between a
 * clone of the mech hero and the Ghost. Run builds one long promise chain for the win path and
 * four separate defeat chains, then passes all five promises to Deferred.Race. Update drives the
 * fight phases by polling health against Deferred fields that the WaitFor methods create. Awake
 * must run before Run, because Run uses the View and the Spawners list that Awake builds.
 */
using Mars.GameProperties;
using Mars.UI;
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Mars.Mission
{
    public class DesertJellyfishPC : Mission, IRouterCollection
    {
        /// <summary>
        /// Assigned to Karmium at the start of Run, before any container bonus is added to it.
        /// </summary>
        private const int StartKarmiumValue = 1500;
        /// <summary>
        /// Passed to GameCamera.MoveTowards on every frame in which IsCameraPointToBattle is true.
        /// </summary>
        private const float CameraToBattleSpeed = 6f;

        /// <summary>
        /// TrackHealth checks this unit against two thresholds, 50% and zero, and the clone attacks
        /// it in the fight.
        /// </summary>
        public Ghost Ghost;

        /// <summary>
        /// CloneMechHero deactivates this unit and puts MechHeroClone at its position and rotation.
        /// </summary>
        public MechHero MechHero;
        public MechHero MechHeroClone;

        /// <summary>
        /// The group is set to Neutral in Run and switched to Enemy only when the fight cutscene
        /// starts.
        /// </summary>
        public UnitGroup2 GhostGroup;
        public UnitGroup2 BarrierGroup;
        public UnitGroup2 MechHeroGroup;
        /// <summary>
        /// If any member of this group dies, the base-destruction defeat chain runs; at that point
        /// the camera frames the group pivot offset by 5 along z.
        /// </summary>
        public UnitGroup2 PlayerBaseGroup;
        public UnitGroup2 MarineHeroGroup;

        public UnitGroup2 BlueContainerGuard;
        public UnitGroup2 GreenContainerGuard;
        public UnitGroup2 OrangeContainerGuard;

        /// <summary>
        /// The fight cutscene starts when MechHeroGroup reaches this marker.
        /// </summary>
        public DestinationMarker BarrierDestination;

        /// <summary>
        /// MechRouter supplies the clone's aggressive route, and GhostRouter supplies the route the
        /// Ghost walks from the start of Run.
        /// </summary>
        public RandomizeRouter MechRouter;
        public RandomizeRouter GhostRouter;

        private UpdateTimer GhostWalkTimer;
        private UpdateTimer GhostAttackTimer;
        private UpdateTimer MechHeroAttackTimer;

        /// <summary>
        /// Run fills these from UnitRepository by unit type; the cast assumes that each lookup
        /// returns a unit of the matching class.
        /// </summary>
        private BlueBonusContainer BlueBonusContainer;
        private GreenBonusContainer GreenBonusContainer;
        private OrangeBonusContainer OrangeBonusContainer;

        /// <summary>
        /// Awake collects every SimpleSpawner found in the scene; they start only after the green
        /// container is collected.
        /// </summary>
        private List<SimpleSpawner> Spawners;

        private Deferred DeferredMissionLose;
        /// <summary>
        /// Each of these fields is non-null only while its health threshold is being watched;
        /// TrackUnitHealth resolves it and then sets it back to null, so it fires once.
        /// </summary>
        private Deferred GhostHealthTo50;
        private Deferred MechHealthTo25;
        private Deferred GhostDead;
        /// <summary>
        /// Set to true after the Ghost attack dialog; from then on Update keeps moving the camera
        /// toward the battle midpoint.
        /// </summary>
        private bool IsCameraPointToBattle = false;

        private IDesertJellyfishViewPC View;

        /// <summary>
        /// Assigned to AvailableToProduce in Run; it lists the unit and building types the player
        /// can produce.
        /// </summary>
        private ZeroList<Units> AvailableAtStart;

        public DesertJellyfishPC()
        {
            AvailableAtStart = new UnitTypeList
            {
                Units.Marine,
                Units.Bazooka,
                Units.Helicopter,
                Units.HumanTurret,
                Units.AntiAircraftGun,
                Units.Kazarma,
                Units.Factory
            };
        }

        public override Missions MissionType
        {
            get { return Missions.DesertJellyfish; }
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

        /// <summary>
        /// Creates the timers, registers this mission as current, creates the dialog view and
        /// collects the spawners.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            GhostWalkTimer = new UpdateTimer(gameObject);
            GhostAttackTimer = new UpdateTimer(gameObject);
            MechHeroAttackTimer = new UpdateTimer(gameObject);

            var resources = CompositionRoot.GetResourceManager();
            CompositionRoot.SetCurrentMission(this);

            var viewObj = resources.CreatePrefabInstance<Views>(Views.DesertJellyfishView);
            View = viewObj.GetComponentAs<IDesertJellyfishViewPC>();
            // Passing false keeps the view's local transform values instead of keeping its world
            // position under the new parent.
            viewObj.transform.SetParent(MissionUIRoot.DialogPanel, false);

            Spawners = new List<SimpleSpawner>(FindObjectsOfType<SimpleSpawner>());
        }

        public override void Run()
        {
            base.Run();

            Analytics.StartMission(MissionType);

            AvailableToProduce = AvailableAtStart;
            Karmium = StartKarmiumValue;

            // The clone stays hidden until CloneMechHero swaps it in at the barrier.
            MechHeroClone.gameObject.SetActive(false);

            BlueBonusContainer = (BlueBonusContainer)UnitRepository.FirstOrDefault(Units.BlueBonusContainer);
            GreenBonusContainer = (GreenBonusContainer)UnitRepository.FirstOrDefault(Units.GreenBonusContainer);
            OrangeBonusContainer = (OrangeBonusContainer)UnitRepository.FirstOrDefault(Units.OrangeBonusContainer);

            // Resolved only after WaitForGhostDead completes, just before StopMission.
            var playerWin = new Deferred();

            // The defeat chains are attached before the intro cutscene, so a death or a timeout
            // during any later step still ends the mission.
            var escapeMissionMissionTimerOut = AddMissionTimeoutConsequences();
            var playerLoseEscapeRiley = AddRileyDeathConsequences();
            var playerLoseMarcusDeath = AddMarkusDeathConsequences();
            var playerLoseBaseDeath = AddEarthCommandCenterDestructionConsequences();

            Deferred.Race(playerLoseEscapeRiley, playerLoseMarcusDeath, playerLoseBaseDeath, playerWin, escapeMissionMissionTimerOut);

            GhostGroup.SetFraction(Fractions.Neutral);
            var ghostRoute = GhostRouter.CreateRoute();
            Ghost.AggressiveMove(ghostRoute);

            GreenBonusContainer.ShowMarker(EUnitMarkers.DestinationBeacon);
            BlueBonusContainer.ShowMarker(EUnitMarkers.DestinationBeacon);
            OrangeBonusContainer.ShowMarker(EUnitMarkers.DestinationBeacon);

            // Input stays disabled through the intro tour and comes back only after the Riley
            // ready dialog.
            UserInput.Disable();
            HUDView.ShowLetterbox();
            HUDView.HideInfoPanel();

            GameCamera.MoveTo(PlayerBaseGroup.GroupPivot);
            GameCamera.AnimatedZoomTo(0, 1);
            // After the intro, the timer starts. Each container must be collided with in turn, and
            // its Karmium is added. Spawners and Karmium mining start only after the green
            // container. The fight then runs in phases. The clone starts immortal. When the Ghost
            // drops below half its max health (for example under 500 of 1000), the Ghost becomes
            // immortal and the clone becomes mortal. When the clone drops below a quarter of its
            // health, the roles swap back, and the chain waits for the Ghost to die.
            GameCamera.AnimatedMoveTo(GreenBonusContainer.GroundPosition, 1)

                .Then(() => View.ShowDeactivatePoint1Dialog())
                .Then(() => Timers.Wait(2f))
                .Then(() => GameCamera.AnimatedMoveTo(BlueBonusContainer.GroundPosition, 1))
                .Then(() => Timers.Wait(2f))
                .Then(() => GameCamera.AnimatedMoveTo(OrangeBonusContainer.GroundPosition, 1))
                .Then(() => Timers.Wait(2f))
                .Then(() => View.HideDialog())

                .Done(() => GameCamera.AnimatedZoomTo(25f, 1))
                .Then(() => GameCamera.AnimatedMoveTo(MechHeroGroup.GroupPivot, 1))
                .Then(() => View.ShowRileyReadyDialog())
                .Done(() => UserInput.Enable())
                .Done(() => HUDView.HideLetterbox())
                .Then(() => GameCamera.AnimatedZoomTo(0, 1))
                .Done(() => HUDView.ShowInfoPanelAnimated())
                .Done(() => GreenBonusContainer.HideMarkers())
                .Done(() => BlueBonusContainer.HideMarkers())
                .Done(() => OrangeBonusContainer.HideMarkers())
                .Done(StartTimer)

                .Then(View.AddPickAllContainersObjective)
                .Then(GreenBonusContainer.WaitForCollide)
                .Done(() => Karmium += GreenBonusContainer.Karmium)
                .Then(View.ShowDeactivatePoint2Dialog)
                .Done(TurnOnSpawners)
                .Done(StartKarmiumMining)
                .Then(BlueBonusContainer.WaitForCollide)
                .Done(() => Karmium += BlueBonusContainer.Karmium)
                .Then(View.ShowDeactivatePoint3Dialog)
                .Then(OrangeBonusContainer.WaitForCollide)
                .Done(() => Karmium += OrangeBonusContainer.Karmium)
                .Then(View.RemovePickAllContainersObjective)
                .Done(Pause)
                .Done(UserInput.Disable)
                .Done(() => HUDView.ShowLetterbox())

                .Then(() => GameCamera.AnimatedZoomTo(25f, 1))
                .Then(() => GameCamera.AnimatedMoveTo(BarrierGroup.GroupPivot, 1))
                .Then(() => View.ShowBarrierDeactivatedDialog())
                .Done(() => MechHeroGroup.Enable())

                .Then(() => GameCamera.AnimatedMoveTo(MechHeroGroup.GroupPivot, 1))
                .Then(() => View.ShowDestroyGhostDialog())

                .Done(Resume)
                .Done(() => UserInput.Enable())
                .Done(() => HUDView.HideLetterbox())
                .Then(() => GameCamera.AnimatedZoomTo(0, 1))
                .Done(() => View.AddDestroyGhostObjective())

                .Then(() => MechHeroGroup.WaitForDestinationReached(BarrierDestination))
                .Done(() => UserInput.Disable())
                .Done(() => HUDView.ShowLetterbox())

            // for barrier destination
                .Then(() => GameCamera.AnimatedZoomTo(25f, 1))
                .Then(() => GameCamera.AnimatedMoveTo(BarrierDestination.Position, 1))
                .Then(() => View.ShowGhostAttackDialog())
                .Done(() => IsCameraPointToBattle = true)

                .Done(CloneMechHero)
                .Done(() => MechHeroClone.AggressiveMove(MechRouter.CreateRoute()))
                .Done(() => MechHeroClone.Immortal = true)

                .Done(() => GhostGroup.SetFraction(Fractions.Enemy))
                .Done(() => GhostGroup.Attack(MechHeroClone))
                .Done(() => MechHeroClone.Attack(Ghost))

                .Then(WaitForGhostHealth50)
                .Done(() => GhostGroup.SetImmortal(true))
                .Done(() => MechHeroClone.Immortal = false)
                .Then(WaitForMechHealth25)
                .Done(() => GhostGroup.SetImmortal(false))
                .Done(() => MechHeroClone.Immortal = true)
                .Then(WaitForGhostDead)

                .Done(() => playerWin.Resolve())
                .Done(StopMission)
                .Then(() => View.RemoveDestroyGhostObjective())
                .Done(() => MechHeroClone.Move(MechHeroClone.GroundPosition))
                .Then(() => Timers.Wait(1.5f))
                .Then(() => View.ShowMissionCompleteDialog())
                .Done(() => Pause())
                .Done(() => AudioManager.Shutdown())
                .Then(() => View.ShowVictory())
                .Done(() => HUDView.HideLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1))
                .Done(Win);
        }

        /// <summary>
        /// TrackHealth runs every frame, so each health threshold resolves on the first frame in
        /// which it is crossed.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            TrackHealth();
            if (IsCameraPointToBattle) CameraToBattlePivot();
        }

        /// <summary>
        /// Starts the defeat sequence when any member of MarineHeroGroup dies. The game is resumed
        /// only while the camera moves and is paused again for the dialog. Defeat receives the
        /// result of ShowDefeat. The method returns the death promise itself, not the end of the
        /// chain, so Race gets the moment of death.
        /// </summary>
        private IPromise AddMarkusDeathConsequences()
        {
            var promise = MarineHeroGroup.WaitForMemberDying();
            promise.Done(StopMission)
                .Then(() => View.RemoveAllObjectives())
                .Done(() => Pause())
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1))
                .Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1))
                .Done(() => Resume())
                .Then(() => View.ShowMarineDeadDialog())
                .Done(() => Pause())
                .Done(() => AudioManager.Shutdown())
                .Then(() => HUDView.HideInfoPanelAnimated())
                .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                .Done(() => HUDView.HideLetterbox());

            return promise;
        }

        /// <summary>
        /// Same sequence as the Marcus defeat, but it is triggered by a member of MechHeroGroup
        /// dying and frames that group's pivot.
        /// </summary>
        private IPromise AddRileyDeathConsequences()
        {
            var promise = MechHeroGroup.WaitForMemberDying();
            promise.Done(StopMission)
                .Then(() => View.RemoveAllObjectives())
                .Done(() => Pause())
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1))
                .Then(() => GameCamera.AnimatedMoveTo(MechHeroGroup.GroupPivot, 1))
                .Done(() => Resume())
                .Then(() => View.ShowMechDeadDialog())
                .Done(() => Pause())
                .Done(() => AudioManager.Shutdown())
                .Then(() => HUDView.HideInfoPanelAnimated())
                .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                .Done(() => HUDView.HideLetterbox());

            return promise;
        }

        /// <summary>
        /// Same defeat sequence, triggered when a member of PlayerBaseGroup dies.
        /// </summary>
        private IPromise AddEarthCommandCenterDestructionConsequences()
        {
            var promise = PlayerBaseGroup.WaitForMemberDying();
            promise.Done(StopMission)
                .Then(() => View.RemoveAllObjectives())
                .Done(() => Pause())
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1))
                .Then(() => GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot + new Vector3(0, 0, 5), 1))
                .Done(() => Resume())
                .Then(() => View.ShowPlayerBaseDestroyedDialog())
                .Done(() => Pause())
                .Done(() => AudioManager.Shutdown())
                .Then(() => HUDView.HideInfoPanelAnimated())
                .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                .Done(() => HUDView.HideLetterbox());

            return promise;
        }

        /// <summary>
        /// Unlike the death defeats, this one neither pauses nor moves the camera; it shows the
        /// timeout dialog and then the defeat screen.
        /// </summary>
        private IPromise AddMissionTimeoutConsequences()
        {
            var promise = WaitForTimeEnd();
            promise.Done(StopMission)
                .Then(() => View.RemoveAllObjectives())
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1))
                .Then(() => View.ShowTimeOutDialog())
                .Done(() => AudioManager.Shutdown())
                .Then(() => HUDView.HideInfoPanelAnimated())
                .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                .Done(() => HUDView.HideLetterbox());

            return promise;
        }

        /// <summary>
        /// The clone is activated and placed before the original is deactivated, so the mech is
        /// never missing from the scene between the two steps.
        /// </summary>
        private void CloneMechHero()
        {
            MechHeroClone.gameObject.SetActive(true);
            MechHeroClone.transform.position = MechHero.transform.position;
            MechHeroClone.transform.rotation = MechHero.transform.rotation;
            MechHero.gameObject.SetActive(false);
        }

        /// <summary>
        /// Resolves the Deferred once the unit's Health falls strictly below MaxHealth times
        /// healthShare. The ref parameter lets this method null the caller's field, so the null
        /// checks in TrackHealth stop further calls. With healthShare 0 the threshold is 0, so it
        /// resolves only once Health is below zero.
        /// </summary>
        private void TrackUnitHealth(IUnit ghost, ref Deferred escape, float healthShare)
        {
            if (ghost.Health < ghost.Properties.Get<MaxHealth>().Value * healthShare)
            {
                escape.Resolve();
                escape = null;
            }
        }

        private void TurnOnSpawners()
        {
            foreach (var spawner in Spawners) spawner.StartSequence();
        }

        /// <summary>
        /// Each field stays null until its WaitFor method creates it, so at most the thresholds
        /// that the chain has reached are checked.
        /// </summary>
        private void TrackHealth()
        {
            if (GhostHealthTo50 != null) TrackUnitHealth(Ghost, ref GhostHealthTo50, 0.5f);
            if (MechHealthTo25 != null) TrackUnitHealth(MechHeroClone, ref MechHealthTo25, 0.25f);
            if (GhostDead != null) TrackUnitHealth(Ghost, ref GhostDead, 0);
        }

        /// <summary>
        /// Each WaitFor method replaces its field with a fresh Deferred and returns that Deferred's
        /// promise, which TrackHealth resolves later.
        /// </summary>
        private IPromise WaitForGhostHealth50()
        {
            GhostHealthTo50 = new Deferred();
            return GhostHealthTo50.Promise();
        }

        private IPromise WaitForMechHealth25()
        {
            MechHealthTo25 = new Deferred();
            return MechHealthTo25.Promise();
        }

        private IPromise WaitForGhostDead()
        {
            GhostDead = new Deferred();
            return GhostDead.Promise();
        }

        /// <summary>
        /// Aims the camera at the midpoint of the two ground positions; for example, (0,0,0) and
        /// (10,0,4) give (5,0,2).
        /// </summary>
        private void CameraToBattlePivot()
        {
            Vector3 battlePivot = (Ghost.GroundPosition + MechHero.GroundPosition) * 0.5f;
            GameCamera.MoveTowards(battlePivot, CameraToBattleSpeed);
        }

        public void Add(IRouter router)
        {
        }
    }
}
