/*
 * Runs a rescue mission: the player captures two scanners to free two neutral marine groups held
 * behind doors, while keeping two hero groups and the player base alive within a time limit. Awake
 * copies the inspector groups into interface fields, creates the mission view, and finds the door
 * obstacles and spawners. Start makes both prisoner groups neutral. Run sets the starting karmium,
 * wires every win and loss outcome as a promise chain, and plays the briefing before MissionBody
 * starts mining, spawners, the timer and the objectives. Capturing both scanners leads to Win; a
 * hero death, base destruction or timeout leads to Defeat.
 */
using System.Collections.Generic;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Mission
{
    public class BreakingCages : Mission
    {
        private const float MissionDebriefingTime = 7f;
        /// <summary>
        /// Assigned in Run after base.Run, replacing any balance set earlier; bonus containers add
        /// to it later.
        /// </summary>
        private const int StartKarmiumValue = 200;

        public CommandCenter CommandCenter;

        /// <summary>
        /// Inspector-facing concrete groups. Awake copies each one into the matching IUnitGroup
        /// field, and the rest of the mission uses only those fields, so these must be assigned in
        /// the scene.
        /// </summary>
        public UnitGroup2 MMarineHeroGroup;
        public UnitGroup2 MBazookaHeroGroup;
        public UnitGroup2 MPlayerBaseGroup;

        /// <summary>
        /// Capturing both scanners is the victory condition, and each capture also opens its own
        /// prison.
        /// </summary>
        public CaptureRadar NorthWestScanner;
        public CaptureRadar SouthEastScanner;

        /// <summary>
        /// Each door object is deactivated on capture. Its child ObstacleStatic is looked up in
        /// Awake so its obstacles can be disabled at the same time.
        /// </summary>
        public GameObject NorthWestDoors;
        public GameObject SouthEastDoors;

        public UnitGroup2 MNorthWestMarines;
        public UnitGroup2 MSouthEastMarines;

        public UnitGroup2 MSouthEastReinforcement;
        public UnitGroup2 MNorthWestReinforcement;

        /// <summary>
        /// Each container adds its own Karmium value when its collision promise resolves; the
        /// handlers are attached once in Run.
        /// </summary>
        public BlueBonusContainer BlueBonusContainer;
        public OrangeBonusContainer OrangeBonusContainer;
        public GreenBonusContainer GreenBonusContainer;

        /// <summary>
        /// Filled in Awake with every active SimpleSpawner in the scene, not only those under this
        /// object.
        /// </summary>
        List<SimpleSpawner> Spawners;

        Evtebex.Async.Deferred DeferredTimeOut;

        Mars.UI.IBreakingCagesView View;

        IUnitGroup MarineHeroGroup;
        IUnitGroup BazookaHeroGroup;
        IUnitGroup PlayerBaseGroup;

        IUnitGroup NorthMarines;
        IUnitGroup SouthMarines;

        IUnitGroup SouthReinforcement;
        IUnitGroup NorthReinforcement;

        /// <summary>
        /// Written by both capture chains, so it holds the group whose capture callback ran most
        /// recently. The victory cutscene moves the camera to its pivot.
        /// </summary>
        IUnitGroup LastRescued;

        /// <summary>
        /// Ranges from 0 to 2. Only the capture that raises it to 1 shows the first-rescue dialog;
        /// the second capture reaches 2 and shows nothing.
        /// </summary>
        int GroupRescuedCount;

        ObstacleStatic NorthDoorObstacle;
        ObstacleStatic SouthDoorObstacle;

        public BreakingCages()
            : base()
        {
            // Set in the constructor, so production already allows marines, bazookas, mortars,
            // helicopters, turrets, anti-aircraft guns, Kazarma and Factory before Awake runs.
            AvailableToProduce =
                new UnitTypeList()
                {
                    Units.Marine,
                    Units.Bazooka,
                    Units.Mortar,

                    Units.Helicopter,

                    Units.HumanTurret,
                    Units.AntiAircraftGun,

                    Units.Kazarma,
                    Units.Factory
                };
        }

        public override Missions MissionType
        {
            get
            {
                return Missions.BreakingCages;
            }
        }

        /// <summary>
        /// Mining values are read by the base class once StartKarmiumMining runs in MissionBody.
        /// </summary>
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
                // The base-class timer started in MissionBody uses this limit; when the timer
                // ends, the timeout defeat chain runs.
                return 1800;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            MarineHeroGroup = MMarineHeroGroup;
            BazookaHeroGroup = MBazookaHeroGroup;
            PlayerBaseGroup = MPlayerBaseGroup;

            NorthMarines = MNorthWestMarines;
            SouthMarines = MSouthEastMarines;

            SouthReinforcement = MSouthEastReinforcement;
            NorthReinforcement = MNorthWestReinforcement;

            var resourceManager = CompositionRoot.GetResourceManager();

            // The view is instantiated from a prefab at runtime. Every dialog, objective marker
            // and victory or defeat screen in this mission goes through it.
            var view = resourceManager.CreatePrefabInstance(Mars.UI.Views.BreakingCagesView);

            View = view.GetComponentAs<Mars.UI.IBreakingCagesView>();

            View.SetParent(MissionUIRoot.DialogPanel);

            NorthDoorObstacle = NorthWestDoors.GetComponentInChildren<ObstacleStatic>();
            SouthDoorObstacle = SouthEastDoors.GetComponentInChildren<ObstacleStatic>();

            // Object.FindObjectsOfType skips inactive objects by default, so spawners disabled in
            // the scene are not collected.
            Spawners = new List<SimpleSpawner>(Object.FindObjectsOfType<SimpleSpawner>());

            // Registers this instance as the current mission in CompositionRoot.
            CompositionRoot.SetCurrentMission(this);
        }

        protected override void Start()
        {
            base.Start();

            // Prisoners stay neutral until their scanner is captured, when the capture chain
            // switches them to the player fraction.
            NorthMarines.SetFraction(Fractions.Neutral);
            SouthMarines.SetFraction(Fractions.Neutral);
        }

        public override void Run()
        {
            base.Run();

            Analytics.StartMission(MissionType);

            Karmium = StartKarmiumValue;

            // All outcome chains are wired before the briefing, so a capture, death or timeout is
            // handled whenever it happens after Run.
            var promiseOnPrisonsCaptured = AddPrisonsCapturedConsequences();

            var promiseOnMissionTimeOut = AddMissionTimeoutConsequences();

            var promiseOnMarkusDeath = AddMarkusDeathConsequences();

            var promiseOnRileyDeath = AddRileyDeathConsequences();

            var promiseOnEarthCommanCenterDestruction = AddEarthCommandCenterDestructionConsequences();

            var raceOfFail = Evtebex.Async.Deferred.Race(
                promiseOnMissionTimeOut,
                promiseOnMarkusDeath,
                promiseOnRileyDeath,
                promiseOnEarthCommanCenterDestruction,
                promiseOnPrisonsCaptured
                );

            // Both reinforcement groups are disabled here, and nothing in this class enables them
            // again.
            NorthReinforcement.Disable();
            SouthReinforcement.Disable();

            // Example: with the starting 200 and a container worth 50, collecting it leaves 250.
            BlueBonusContainer
            .WaitForCollide()
            .Done(() =>
            {
                Karmium = Karmium + BlueBonusContainer.Karmium;
            });

            GreenBonusContainer
            .WaitForCollide()
            .Done(() =>
            {
                Karmium = Karmium + GreenBonusContainer.Karmium;
            });

            OrangeBonusContainer
            .WaitForCollide()
            .Done(() =>
            {
                Karmium = Karmium + OrangeBonusContainer.Karmium;
            });

            // When the briefing is skipped, gameplay starts at once. Otherwise MissionBody runs
            // only after the whole briefing chain resolves.
            if (Game.SkipBriefing)
            {
                MissionBody();
            }
            else
            {
                Briefing().Then(MissionBody);
            }
        }

        Evtebex.Async.IPromise Briefing()
        {
            // Input stays locked for the whole cutscene: north prison, dialog, pan to the south
            // prison, then back to the command center. It is re-enabled only in the last Done
            // step.
            UserInput.Disable();

            HUDView.ShowLetterbox();
            HUDView.HideInfoPanel();

            GameCamera.MoveTo(NorthMarines.GroupPivot);

            var fullDeffered =
                // zoom in
                GameCamera.AnimatedZoomTo(25f, 1f)
                // say that...
                .Then(View.ShowRescueFromCamp1Dialog)
                // wait
                .Then(() =>
                {
                    return Timers.Wait(2);
                })
                // fly to south
                .Then(() =>
                {
                    return GameCamera.AnimatedMoveTo(SouthMarines.GroupPivot, 2f);
                })
                // wait...
                .Then(() =>
                {
                    return Timers.Wait(1f);
                })
                .Then(View.HideCharacterDialog)
                // fly to starting location
                .Then(() =>
                {
                    return GameCamera.AnimatedMoveTo(CommandCenter.GroundPosition, 2f);
                })
                // Set natural zoom
                .Done(() =>
                {
                    // The zoom-out is not awaited, so the letterbox hides and input returns while
                    // it is still animating.
                    GameCamera.AnimatedZoomTo(0, 1f);
                })
                .Done(() =>
                {
                    HUDView.HideLetterbox();
                })
                .Done(UserInput.Enable);


            return fullDeffered;
        }

        /// <summary>
        /// Returns the south-objective promise, so anything chained on MissionBody continues once
        /// that marker has been added.
        /// </summary>
        Evtebex.Async.IPromise MissionBody()
        {
            GameCamera.MoveTo(CommandCenter.GroundPosition);

            HUDView.ShowInfoPanelAnimated();

            StartKarmiumMining();

            TurnOnSpawners();

            // Starts the countdown whose end resolves WaitForTimeEnd in
            // AddMissionTimeoutConsequences.
            StartTimer();

            View.AddEarthlingAtNorthObjective();

            return View.AddEarthlingAtSouthObjective();
        }

        Evtebex.Async.IPromise AddPrisonsCapturedConsequences()
        {
            // Each capture opens its own prison independently: the objective is removed, the
            // marines join the player, the doors and obstacles are turned off, and the counter and
            // LastRescued are updated.
            var npCaptured = NorthWestScanner.WaitForCapture();

            npCaptured
                .Then(View.RemoveEarthlingAtNorthObjective)
                .Done(() => NorthMarines.SetFraction(Fractions.Player))
                .Done(() => NorthWestDoors.gameObject.SetActive(false))
                .Done(() => NorthDoorObstacle.DisableObstacles())
                .Done(() => GroupRescuedCount++)
                .Done(() => LastRescued = NorthMarines)
                .Done(() => { if (GroupRescuedCount == 1) View.ShowFirstMarinesSavedDialog(); });

            var spCaptured = SouthEastScanner.WaitForCapture();

            spCaptured
                .Then(View.RemoveEarthlingAtSouthObjective)
                .Done(() => SouthMarines.SetFraction(Fractions.Player))
                .Done(() => SouthEastDoors.gameObject.SetActive(false))
                .Done(() => SouthDoorObstacle.DisableObstacles())
                .Done(() => LastRescued = SouthMarines)
                .Done(() => GroupRescuedCount++)
                .Done(() => { if (GroupRescuedCount == 1) View.ShowFirstMarinesSavedDialog(); });

            // Resolves only when both captures have resolved, in either order, and drives the
            // victory cutscene.
            var promise = Evtebex.Async.Deferred.All(npCaptured, spCaptured);

            // StopMission runs immediately. After Timers.Wait(1f) the game pauses for the zoom and
            // the pan to LastRescued, then resumes for the dialog. Audio shuts down before the
            // victory screen, and Win is called last.
            promise
                .Done(StopMission)
                .Then(() => { return Timers.Wait(1f); })
                .Done(Pause)
                .Done(UserInput.Disable)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(() => GameCamera.AnimatedMoveTo(LastRescued.GroupPivot, 1f))
                .Done(Resume)
                .Then(View.ShowAllMarinesSavedDialog)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(View.ShowVictory)
                .Done(() => HUDView.HideLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(0f, 1f))
                .Done(Win);

            return promise;
        }

        Evtebex.Async.IPromise AddMarkusDeathConsequences()
        {
            // Defeat sequence for the marine hero group: stop the mission, lock input, clear
            // objectives, pause for the camera, resume for the dialog, shut down audio, then pass
            // the defeat screen's result to Defeat.
            var promise = MarineHeroGroup.WaitForMemberDying();

            promise
                .Done(StopMission)
                .Done(UserInput.Disable)
                .Then(View.RemoveAllObjectives)
                .Done(Pause)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1f))
                .Done(Resume)
                .Then(View.ShowMarineDeadDialog)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(() =>
                    {
                        return View
                        .ShowDefeat()
                        .Done(result =>
                        {
                            Defeat(result);
                        });
                    })
                .Done(() => HUDView.HideLetterbox());

            return promise;
        }

        Evtebex.Async.IPromise AddRileyDeathConsequences()
        {
            // The same defeat sequence as the marine hero's, driven by the bazooka hero group and
            // its own dialog.
            var promise = BazookaHeroGroup.WaitForMemberDying();

            promise
                .Done(StopMission)
                .Done(UserInput.Disable)
                .Then(View.RemoveAllObjectives)
                .Done(Pause)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(() => GameCamera.AnimatedMoveTo(BazookaHeroGroup.GroupPivot, 1f))
                .Done(Resume)
                .Then(View.ShowBazookaDeadDialog)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(() =>
                {
                    return View
                    .ShowDefeat()
                    .Done(result =>
                    {
                        Defeat(result);
                    });
                })
                .Done(() => HUDView.HideLetterbox());

            return promise;
        }

        Evtebex.Async.IPromise AddEarthCommandCenterDestructionConsequences()
        {
            // The same defeat sequence for the player base group. The camera target is offset 5
            // units along z from the group pivot.
            var promise = PlayerBaseGroup.WaitForMemberDying();

            promise
                .Done(StopMission)
                .Done(UserInput.Disable)
                .Then(View.RemoveAllObjectives)
                .Done(Pause)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(() =>
                    GameCamera.AnimatedMoveTo(
                        PlayerBaseGroup.GroupPivot + new Vector3(0, 0, 5f), 1f))
                .Done(Resume)
                .Then(View.ShowPlayerBaseDestroyedDialog)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(() =>
                {
                    return View
                    .ShowDefeat()
                    .Done(result =>
                    {
                        Defeat(result);
                    });
                })
                .Done(() => HUDView.HideLetterbox());

            return promise;
        }

        Evtebex.Async.IPromise AddMissionTimeoutConsequences()
        {
            // Unlike the death chains, this one never pauses the game or moves the camera; it only
            // zooms in before its dialog.
            var promise = WaitForTimeEnd();

            promise
                .Done(StopMission)
                .Done(UserInput.Disable)
                .Then(View.RemoveAllObjectives)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(View.ShowMissionTimeOutDialog)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(() =>
                {
                    return View
                    .ShowDefeat()
                    .Done(result =>
                    {
                        Defeat(result);
                    });
                })
                .Done(() => HUDView.HideLetterbox());

            return promise;
        }

        void TurnOnSpawners()
        {
            // Starts every spawner collected in Awake, and is called once from MissionBody.
            foreach (var spawner in Spawners)
            {
                spawner.StartSequence();
            }
        }
    }
}
