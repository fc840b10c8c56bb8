/*
 * Scripts a mission in which the player starts with 600 Karmium and a reduced build list, captures
 * a laboratory, then must destroy the alien base. Awake must run before Run, because it creates
 * the View that every chain in Run calls into. Run wires everything at once: the three bonus
 * containers add their Karmium when touched, four defeat cutscenes are attached to their trigger
 * promises, and one long promise chain plays the intro, objectives, capture, attack and victory
 * cutscene in order. The four defeat triggers and a win deferred are passed together to
 * Deferred.Race.
 */
using Evtebex.Async;
using Evtebex.Utils;
using Evtebex.Collections;
using UnityEngine;
using Mars.UI;
using System.Collections.Generic;

namespace Mars.Mission
{
    public class DesertKnightPC : Mission
    {
        const float MissionDebriefingTime = 7f;
        /// <summary>
        /// Karmium given to the player when Run starts, before any mining income or bonus container
        /// pickup.
        /// </summary>
        const int StartKarmiumValue = 600;

        /// <summary>
        /// Looked up from UnitRepository in Run. Each container's collision callback adds that
        /// container's own Karmium value to the player's total.
        /// </summary>
        BlueBonusContainer BlueBonusContainer;
        GreenBonusContainer GreenBonusContainer;
        OrangeBonusContainer OrangeBonusContainer;

        /// <summary>
        /// Set from outside the class. The death of any member of MarineHeroGroup, PlayerBaseGroup
        /// or LaboratoryGroup leads to a defeat, while the death of the last member of
        /// AlienBaseGroup leads to the win.
        /// </summary>
        public UnitGroup2 MarineHeroGroup;
        public UnitGroup2 AlienBaseGroup;
        public UnitGroup2 PlayerBaseGroup;
        public UnitGroup2 LaboratoryGroup;

        public CommandCenter CommandCenter;
        public HumanLaboratory Laboratory;
        /// <summary>
        /// Capture of this radar moves the mission past its first objective and hands
        /// LaboratoryGroup over to the player.
        /// </summary>
        public CaptureRadar LaboratoryScanner;

        /// <summary>
        /// Filled in Run from every SimpleSpawner in the scene, but started only after the intro
        /// cutscene finishes.
        /// </summary>
        List<SimpleSpawner> Spawners;
        /// <summary>
        /// AvailableOnStart lacks HumanTurret and AntiAircraftGun. AvailableFull adds both and
        /// replaces it after the laboratory is captured and the build-turrets dialog has been
        /// shown.
        /// </summary>
        ZeroList<Units> AvailableOnStart;
        ZeroList<Units> AvailableFull;

        Mars.UI.IDesertKnightViewPC View;
        Deferred DeferredMissionLose;

        public DesertKnightPC()
        {
            AvailableOnStart = new UnitTypeList
            {
                Units.Marine,
                Units.Bazooka,
                Units.Mortar,
                Units.Mech,
                Units.Helicopter,
                Units.Kazarma,
                Units.Factory,
            };

            AvailableFull = new UnitTypeList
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

        public override Missions MissionType
        {
            get
            {
                return Missions.DesertKnight;
            }
        }

        protected override int KarmiumIncome
        {
            get
            {
                // This value and KarmiumMiningTime are handed to the base class as the income
                // amount and the mining interval.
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
            // Timers and the view are set up here, before Run, since every chain in Run uses View.
            Timers = CompositionRoot.GetTimers();
            var factory = CompositionRoot.GetResourceManager();
            var go = factory.CreatePrefabInstance(Views.DesertKnightView);
            View = go.GetComponentAs<DesertKnightViewPC>();
            // Passing false keeps the prefab's local layout relative to DialogPanel instead of
            // keeping its world position.
            go.transform.SetParent(MissionUIRoot.DialogPanel, false);

            CompositionRoot.SetCurrentMission(this);
        }

        public override void Run()
        {
            base.Run();
            Analytics.StartMission(MissionType);
            // Start with the reduced list; the full list is swapped in later in the chain below.
            AvailableToProduce = AvailableOnStart;
            Karmium = StartKarmiumValue;

            BlueBonusContainer = (BlueBonusContainer)UnitRepository.FirstOrDefault(Units.BlueBonusContainer);
            // The lambda reads the container's Karmium at collision time and adds it to whatever
            // total the player has then.
            BlueBonusContainer.WaitForCollide().Done(() => Karmium += BlueBonusContainer.Karmium);

            GreenBonusContainer = (GreenBonusContainer)UnitRepository.FirstOrDefault(Units.GreenBonusContainer);
            GreenBonusContainer.WaitForCollide().Done(() => Karmium += GreenBonusContainer.Karmium);

            OrangeBonusContainer = (OrangeBonusContainer)UnitRepository.FirstOrDefault(Units.OrangeBonusContainer);
            OrangeBonusContainer.WaitForCollide().Done(() => Karmium += OrangeBonusContainer.Karmium);

            // The victory path below resolves playerWin, so a win also takes part in the race
            // against the four defeat triggers.
            var playerWin = new Deferred();
            // Each Add...Consequences call attaches its defeat cutscene and returns the original
            // trigger promise, not the end of that cutscene.
            var timeout = AddMissionTimeoutConsequences();
            var markusDeath = AddMarkusDeathConsequences();
            var laboratoryDestruction = AddEarthLaboratoryDestructionConsequences();
            var baseDestruction = AddEarthCommandCenterDestructionConsequences();

            Deferred.Race(timeout, markusDeath, baseDestruction, laboratoryDestruction, playerWin);

            // Collected now, but TurnOnSpawners is called only when the intro has finished.
            Spawners = new List<SimpleSpawner>(FindObjectsOfType<SimpleSpawner>());

            Laboratory.ShowMarker(EUnitMarkers.DestinationBeacon);

            // Input is locked and the letterbox shown for the intro; both are undone partway
            // through the chain.
            UserInput.Disable();
            HUDView.ShowLetterbox();
            HUDView.HideInfoPanel();
            GameCamera.AnimatedZoomTo(25f, 1f);

            // Steps run in the order written. First comes the camera pan to the laboratory and its
            // dialog. Then control is handed back, and spawners, mining and the timer start. The
            // chain waits for the scanner capture, gives the laboratory to the player and unlocks
            // the full build list. It then waits for the last alien base member to die, resolves
            // playerWin, stops the mission and plays the victory cutscene that ends in Win.
            GameCamera.AnimatedMoveTo(Laboratory.GroundPosition, 1f)
                .Then(View.ShowCaptureLaboratoryDialog)
                .Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot + new Vector3(0, 0, 5), 1f))
                .Done(() => GameCamera.AnimatedZoomTo(0f, 1f))
                .Done(UserInput.Enable)
                .Then(HUDView.HideLetterbox)
                .Done(() => HUDView.ShowInfoPanelAnimated())
                .Done(() => View.AddCaptureLaboratoryObjective())
                .Done(TurnOnSpawners)
                .Done(StartKarmiumMining)
                .Done(StartTimer)
                .Then(() => LaboratoryScanner.WaitForCapture())
                .Done(() => LaboratoryGroup.SetFraction(Fractions.Player))
                .Done(() => Laboratory.HideMarker(EUnitMarkers.DestinationBeacon))
                .Done(() => View.RemoveCaptureLaboratoryObjective())
                .Then(View.ShowBuildTurretsDialog)
                .Done(() => AvailableToProduce = AvailableFull)
                .Then(View.ShowAttackAlienBaseDialog)
                .Done(() => View.AddDestroyEnemyBaseObjective())
                .Then(AlienBaseGroup.WaitForLastMemberDying)
                .Done(() => playerWin.Resolve())
                .Done(StopMission)
                .Done(() => View.RemoveDestroyEnemyBaseObjective())
                .Done(Pause)
                .Done(UserInput.Disable)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(() => GameCamera.AnimatedMoveTo(AlienBaseGroup.GroupPivot, 1f))
                .Done(Resume)
                .Then(View.ShowRileyRessurectionDialog)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(View.ShowVictory)
                .Done(() => HUDView.HideLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(0f, 1f))
                .Done(Win);
        }

        /// <summary>
        /// Hero defeat path, started by the death of any MarineHeroGroup member. It stops the
        /// mission, clears objectives, pauses and frames the group pivot. It resumes to show the
        /// death dialog, pauses again, shuts down audio and passes the player's choice from
        /// ShowDefeat to Defeat.
        /// </summary>
        private IPromise AddMarkusDeathConsequences()
        {
            var promise = MarineHeroGroup.WaitForMemberDying();
            // HideLetterbox at the end follows the promise returned by the ShowDefeat lambda,
            // which forwards the defeat result to Defeat.
            promise.Done(StopMission)
                .Then(View.RemoveAllObjectives)
                .Done(Pause)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(() => GameCamera.AnimatedMoveTo(MarineHeroGroup.GroupPivot, 1f))
                .Done(Resume)
                .Then(View.ShowMarineDeadDialog)
                .Done(Pause)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                .Done(() => HUDView.HideLetterbox());
            
            // Returning the trigger rather than the chain's tail lets Deferred.Race in Run see the
            // death itself, not the end of the cutscene.
            return promise;
        }

        /// <summary>
        /// Same defeat sequence as for the hero, started by any PlayerBaseGroup member dying. The
        /// camera aims 5 units along z from the group pivot.
        /// </summary>
        private IPromise AddEarthCommandCenterDestructionConsequences()
        {
            var promise = PlayerBaseGroup.WaitForMemberDying();
            promise.Done(StopMission)
                .Then(View.RemoveAllObjectives)
                .Done(Pause)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(() => GameCamera.AnimatedMoveTo(PlayerBaseGroup.GroupPivot + new Vector3(0, 0, 5), 1f))
                .Done(Resume)
                .Then(View.ShowPlayerBaseDestroyedDialog)
                .Done(Pause)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                .Done(() => HUDView.HideLetterbox());
            return promise;
        }

        /// <summary>
        /// Laboratory version of the defeat sequence. It watches LaboratoryGroup for a dying
        /// member, so it applies both before and after the capture.
        /// </summary>
        private IPromise AddEarthLaboratoryDestructionConsequences()
        {
            var promise = LaboratoryGroup.WaitForMemberDying();
            promise.Done(StopMission)
                .Then(View.RemoveAllObjectives)
                .Done(Pause)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(() => GameCamera.AnimatedMoveTo(LaboratoryGroup.GroupPivot + new Vector3(0, 0, 5), 1f))
                .Done(Resume)
                .Then(View.ShowLaboratoryDestroyedDialog)
                .Done(Pause)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                .Done(() => HUDView.HideLetterbox());

            return promise;
        }

        /// <summary>
        /// Timeout defeat. There is no group to frame, so the camera only zooms, and there is no
        /// Resume after the first Pause.
        /// </summary>
        private IPromise AddMissionTimeoutConsequences()
        {
            var promise = WaitForTimeEnd();
            promise.Done(StopMission)
                .Then(View.RemoveAllObjectives)
                .Done(Pause)
                .Done(() => HUDView.ShowLetterbox())
                .Done(() => GameCamera.AnimatedZoomTo(25f, 1f))
                .Then(View.ShowMissionTimeOutDialog)
                .Done(AudioManager.Shutdown)
                .Then(HUDView.HideInfoPanelAnimated)
                .Then(() => View.ShowDefeat().Done(result => Defeat(result)))
                .Done(() => HUDView.HideLetterbox());
            return promise;
        }

        private void TurnOnSpawners()
        {
            // Requires Run to have filled Spawners. The spawners are started one after another in
            // a single pass.
            foreach (var spawner in Spawners)
            {
                spawner.StartSequence();
            }
        }
    }
}
