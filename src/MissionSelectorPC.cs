/*
 * Runs the PC version of mission selection, where a vertical list view drives the choice alongside
 * the 3D mission markers. Awake builds the unlocked list, creates the list view hidden and wires
 * its buttons to BackToMenu, StartMission and SelectMission. Show fills the view; when the head
 * mission has just been unlocked, its button is held back and added and selected after a short
 * delay. While the view is active, Update moves CurrentMissionIndex with the scroll wheel and
 * arrow keys, and SelectMission keeps the index, the view, the active marker and the start button
 * in step. StartMission animates the CameraPivot supplied through AddPivot and then loads the
 * mission.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Mars.Mission;
using DaikonForge.Tween;
using Mars.UI;
using Evtebex.Collections;
using Evtebex.Utils;

namespace Mars
{
    public class MissionSelectorPC : MonoBehaviour, IMissionSelector, IPivotHolder
    {
        /// <summary>
        /// Seconds before a newly unlocked head mission's button is added and selected in Show.
        /// </summary>
        private const float TimeToApplyHeadMission = 1f;

        /// <summary>
        /// Parent the instantiated list view is attached to in Awake.
        /// </summary>
        public RectTransform ViewContainer;

        private IGame Game;
        private ITimers Timers;
        private IOrbitMovement OrbitMovement;
        IList<Missions> UnlockedMissions = new ZeroList<Missions>();

        /// <summary>
        /// Position of the selected mission in UnlockedMissions; the next and previous steps keep
        /// it within 0 to Count - 1.
        /// </summary>
        private int CurrentMissionIndex;

        private IVerticalMissionSelectorView View;
        private MissionMarker CurrentMarker;

        private LoadingScreen LoadingScreen;
        private IConfiguration Configuration;
        private IResourceManager ResourceManager;

        public event Action Canceled = () => {};

        public Transform CameraPivot { get; private set; }
        public MissionMarkers MissionMarkers { get; private set; } 


        private void Awake()
        {
            Game = CompositionRoot.GetGame();
            Timers = CompositionRoot.GetTimers();
            Configuration = CompositionRoot.GetConfiguration();
            LoadingScreen = CompositionRoot.GetLoadingScreen();
            ResourceManager = CompositionRoot.GetResourceManager();

            CompositionRoot.SetMissionSelector(this);
            CompositionRoot.GetOrbitMovement(orbitMovement => OrbitMovement = orbitMovement);

            MissionMarkers = FindObjectOfType<MissionMarkers>();

            var missions = Enum.GetValues(typeof(Missions));
            // Adds missions in ascending enum order; the loop stops after the head mission unless
            // all missions are unlocked, so with the head mission third and the flag off the list
            // holds three missions.
            foreach (Missions mission in missions) {
                UnlockedMissions.Add(mission);
                if (mission == Game.HeadMission.Mission && !Configuration.AllMissionsUnlocked) break;
            } 

            // The view stays hidden until Show is called.
            var viewObj = ResourceManager.CreatePrefabInstance<UI.Views>(UI.Views.VerticalMissionSelector);
            View = viewObj.GetComponentAs<IVerticalMissionSelectorView>();
            View.Hide();

            View.SetParent(ViewContainer);
            // View callbacks route into this class, so clicking an item goes through the same
            // SelectMission path as the keyboard.
            View.MenuButtonClicked += BackToMenu;
            View.StartButtonClicked += StartMission;
            View.ItemClicked += SelectMission;
        }

        private void Update()
        {
            // Input is ignored while the view is hidden.
            if (!View.IsActive) return;

            var delta = Input.GetAxis("Mouse ScrollWheel");
            // Scrolling down, a negative axis value, moves to the next mission; scrolling up moves
            // to the previous one.
            if (delta < 0f) SelectNextMission();
            if (delta > 0f) SelectPrevMission();

            if (Input.GetKeyDown (KeyCode.UpArrow)) SelectPrevMission();
            if (Input.GetKeyDown (KeyCode.DownArrow)) SelectNextMission();
        }

        public void RotateCamera(Vector2 screenDelta)
        {
            OrbitMovement.ManualRotate(screenDelta);
        }

        public void EndCameraRotation(Vector2 screenDelta) {
            OrbitMovement.EndManualRotation(screenDelta);
        }

        public void NextMarker()
        {
            var marker = MissionMarkers.Next();
            ActivateMarker(marker);
        }

        public void PreviousMarker()
        {
            var marker = MissionMarkers.Previous();
            ActivateMarker(marker);
        }

        public void ActivateMarkerByMission(Missions mission)
        {
            var marker = MissionMarkers.GetMarker(mission);
            ActivateMarker(marker);
        }

        public void StartMission()
        {
            // Missions whose underlying value is 7 or more cannot be started; the method returns
            // before changing the view.
            if ((int)CurrentMarker.Mission >= 7) return;

            // Disabling both buttons keeps the view from starting again or going back while the
            // transition plays.
            View.SetStartButtonActive(false);
            View.SetBackButtonActive(false);

            var selectedMission = CurrentMarker.Mission;
            ActivateMarker(CurrentMarker);

            AnimateStartMission(() => {
                LoadingScreen.LoadMission(selectedMission);
                Game.LastPlayedMission = selectedMission;
            });
        }

        /// <summary>
        /// Provides the transform AnimateStartMission moves, so it must be set before a mission is
        /// started.
        /// </summary>
        public void AddPivot(Transform pivot)
        {
            CameraPivot = pivot;
        }

        public void Show()
        {
            var headMission = Game.HeadMission;

            // A just-unlocked head mission is first shown without its button, then revealed.
            if (headMission.JustUnlocked) {
                var newUnlockedLevel = Game.HeadMission.Mission;

                // Same as UnlockedMissions minus the newly unlocked mission.
                var activeMissions = new ZeroList<Missions>();
                foreach (Missions mission in UnlockedMissions)
                    if (mission != newUnlockedLevel)
                        activeMissions.Add(mission);

                View.SetMissionButtons(activeMissions);
                View.Show();
                View.ShowTopInfoContainer();

                // When the player last played some other mission, that mission is shown first, and
                // the new one is added and selected only after TimeToApplyHeadMission.
                if (Game.LastPlayedMission != newUnlockedLevel)
                {
                    View.SetCurrentMission(Game.LastPlayedMission);
                    // Same start rule as StartMission: only values below 7 enable the button.
                    var startActive = (int)Game.LastPlayedMission < 7;
                    View.SetStartButtonActive(startActive);
                    ActivateMarkerByMission(Game.LastPlayedMission);

                    // The two callbacks are registered in this order: the button is added, then
                    // selected.
                    Timers
                        .Wait(TimeToApplyHeadMission)
                        .Done(() => {
                            View.AddMissionButton(newUnlockedLevel);
                        }).Done(() => {
                            SelectMission(newUnlockedLevel);
                        });
                }
                else
                {
                    // When the last played mission is the new one, it is added and selected at
                    // once, with no delay.
                    View.AddMissionButton(newUnlockedLevel);
                    SelectMission(newUnlockedLevel);
                }

            }

            // Normal path: all unlocked missions are listed and the last played one is selected.
            if (!Game.HeadMission.JustUnlocked)
            {
                View.SetMissionButtons(UnlockedMissions);
                View.Show();
                View.ShowTopInfoContainer();
                SelectMission(Game.LastPlayedMission);
            }
        }

        public void BackToMenu()
        {
            // Only hides the view and raises Canceled; no scene is loaded here.
            Hide();
            Canceled();
        }

        public void Hide()
        {
            View.Hide();
        }

        private void SelectMission(Missions mission)
        {
            // Re-syncs the index with the chosen mission, so clicks and keyboard steps share one
            // position.
            CurrentMissionIndex = UnlockedMissions.IndexOf(mission);

            View.TweenToMission(mission);
            View.ShowMissionNumber(mission);
            View.ShowDescriptionAnimated(mission);
            View.HideMissionInfo();

            ActivateMarkerByMission(mission);

            // The start button is enabled only for missions whose underlying value is below 7.
            var startActive = (int)mission < 7;
            View.SetStartButtonActive(startActive);
        }

        /// <summary>
        /// With 4 unlocked missions and index 3, the candidate 4 reaches Count and nothing changes.
        /// </summary>
        private void SelectNextMission()
        {
            var mission = CurrentMissionIndex + 1;

            if (mission >= UnlockedMissions.Count) return;

            CurrentMissionIndex = mission;

            var selectedMission = UnlockedMissions[CurrentMissionIndex];

            SelectMission(selectedMission);
        }

        private void SelectPrevMission()
        {
            // At index 0 the candidate is -1 and the step is ignored.
            var mission = CurrentMissionIndex-1;
            if (mission < 0) return;

            CurrentMissionIndex = mission;

            var selectedMission = UnlockedMissions[CurrentMissionIndex];

            SelectMission(selectedMission);
        }

        /// <summary>
        /// Deactivates the previous marker first, so at most one stays lit, then turns the orbit
        /// camera to the new marker's pivot.
        /// </summary>
        private void ActivateMarker(MissionMarker marker)
        {
            if (CurrentMarker != null) {
                CurrentMarker.SetActive(false);
            }

            CurrentMarker = marker;
            CurrentMarker.SetActive(true);

            OrbitMovement.RotateTo(marker.GetPivotEulers());
        }

        /// <summary>
        /// Same two-stage transition as the other selector, but it moves CameraPivot rather than
        /// the camera itself; the field of view still belongs to Camera.main.
        /// </summary>
        private void AnimateStartMission(Action callback)
        {
            var camera = Camera.main;
            var cameraStartRotation = CameraPivot.localRotation;
            var cameraStartPosition = CameraPivot.localPosition;

            var increaseFOVTween = new Tween<float> ()
                .SetDuration (2f)
                .SetTimeScaleIndependent(true)
                .SetEasing (TweenEasingFunctions.EaseOutExpo)
                .SetStartValue (0f)
                .SetEndValue (1f)
                .OnExecute (value => {
                    camera.fieldOfView = Mathf.Lerp(45f, 15f, value);
                });
    
            var cameraStartFOV = camera.fieldOfView;

            var TransitionTween = new Tween<float>()
                .SetDuration(1f)
                .SetTimeScaleIndependent(true)
                .SetEasing(TweenEasingFunctions.Linear)
                .SetStartValue(0f)
                .SetEndValue(1f)
                .OnExecute(value => {
                    camera.fieldOfView = Mathf.Lerp(cameraStartFOV, 45f, value);
                    CameraPivot.localRotation = Quaternion.Lerp(cameraStartRotation, Quaternion.Euler(0, 0, 0), value);
                    CameraPivot.localPosition = Vector3.Lerp(cameraStartPosition, new Vector3(0, 0, cameraStartPosition.z), value);
                }).OnCompleted(value => {
                    increaseFOVTween.Play();
                    callback();
                });

            TransitionTween.Play ();
        }
    }

}
