/*
 * Runs the mission-selection scene: Awake gathers services from CompositionRoot, registers this
 * selector and builds the list of unlocked missions, and Start hands that list to Starting
 * listeners, hides the loading screen and raises MissionSelected for the last played mission.
 * Marker navigation goes through MissionMarkers, and every path ends in ActivateMarker, which
 * keeps exactly one marker active and turns the orbit camera toward it. StartMission plays a
 * camera transition and only then loads the chosen mission and records it as last played. The last
 * unlocked mission is kept in PlayerPrefs across sessions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DaikonForge.Tween;
using Evtebex.Collections;
using Evtebex.Utils;

namespace Mars
{
    public class MissionSelector: MonoBehaviour, IMissionSelector
    {
        /// <summary>
        /// PlayerPrefs key under which LastUnlockedMission is stored as an int.
        /// </summary>
        private const string LastUnlockedMissionPrefName = "LastUnlockedMission";

        /// <summary>
        /// Seconds ApplyMissionsToUnlock waits after raising unlock events before it raises
        /// MissionSelected.
        /// </summary>
        private const float TimeToApplyNewMissions = 1f;

        private IOrbitMovement OrbitMovement;
        private IGame Game;
        private ITimers Timers;

        private MissionMarker CurrentMarker;

        private LoadingScreen LoadingScreen;
        private IConfiguration Configuration;

        public MissionMarkers MissionMarkers { get; private set; } 

        public Transform CameraPivot { get; private set; }

        /// <summary>
        /// Filled once in Awake and passed to Starting listeners in Start.
        /// </summary>
        private IList<Missions> UnlockedMissions = new ZeroList<Missions>();
        private IList<Missions> MissionsToUnlock = new ZeroList<Missions>();

        public event Action<Missions> CurrentMissionChanged   = (Missions mission) => {};
        public event Action<Missions> MissionSelected         = (Missions mission) => {};
        public event Action<IList<Missions>> Starting         = (IList<Missions> missions) => {};
        public event Action<Missions>  MissionUnlocked        = (Missions mission) => {};
        public event Action Canceled                          = () => {};

        /// <summary>
        /// Stored as the enum's underlying int; when the key has never been written, the getter
        /// falls back to 0 and returns the enum value 0.
        /// </summary>
        public Missions LastUnlockedMission {
            get 
            {
                var lastMission = 0;
                lastMission = PlayerPrefs.GetInt(MissionSelector.LastUnlockedMissionPrefName, lastMission);

                return (Missions)lastMission;
            }
            set 
            {
                var lastMission = (int)value;
                PlayerPrefs.SetInt(MissionSelector.LastUnlockedMissionPrefName, lastMission);
            }
        }

        /// <summary>
        /// Runs before Start, so the services and the unlocked list exist before any event is
        /// raised; OrbitMovement comes through a callback rather than a return value.
        /// </summary>
        private void Awake()
        {
            Game = CompositionRoot.GetGame();
            Timers = CompositionRoot.GetTimers();
            Configuration = CompositionRoot.GetConfiguration();
            LoadingScreen = CompositionRoot.GetLoadingScreen();

            CompositionRoot.SetMissionSelector(this);
            CompositionRoot.GetOrbitMovement(orbitMovement => OrbitMovement = orbitMovement);

            MissionMarkers = FindObjectOfType<MissionMarkers>();

            var missions = Enum.GetValues(typeof(Missions));
            // With the configuration flag set, every mission counts as unlocked.
            if (Configuration.AllMissionsUnlocked) {
                UnlockedMissions = missions.ToList<Missions>();
            }
            else {
                // Enum.GetValues yields values sorted by their underlying number, so the list
                // holds each mission up to and including the head mission; if the head mission is
                // the third value, three entries are added, and if it never matches, all of them
                // are.
                foreach (Missions mission in missions) {
                    UnlockedMissions.Add(mission);
                    if (mission == Game.HeadMission.Mission) break;
                } 
            }
        }

        private void Start()
        {
            // Listeners get the unlocked list before the loading screen goes away and before the
            // last played mission is announced.
            Starting(UnlockedMissions);
            LoadingScreen.Hide();
            MissionSelected(Game.LastPlayedMission);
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

        /// <summary>
        /// CurrentMarker must already be set by one of the marker methods. The mission is read
        /// before the animation so the callback loads that mission even if the marker changes
        /// meanwhile.
        /// </summary>
        public void StartMission()
        {
            var selectedMission = CurrentMarker.Mission;
            ActivateMarker(CurrentMarker);

            // The load and the LastPlayedMission update run only once the transition tween
            // completes.
            AnimateStartMission(() => {
                LoadingScreen.LoadMission(selectedMission);
                Game.LastPlayedMission = selectedMission;
            });
        }

        public void BackToMenu()
        {
            LoadingScreen.LoadLevel(Scenes.MainMenu);
        }

        /// <summary>
        /// Raises MissionUnlocked for each queued mission and saves each as LastUnlockedMission, so
        /// the last in the queue is what persists; after the delay that mission is selected.
        /// </summary>
        private void ApplyMissionsToUnlock()
        {
            foreach (var mission in MissionsToUnlock) {
                MissionUnlocked(mission);
                LastUnlockedMission = mission;
            }
            MissionsToUnlock.Clear();

            Timers.Wait(TimeToApplyNewMissions).Done(() => {
                MissionSelected(LastUnlockedMission);
            });
        }

        /// <summary>
        /// Deactivates the previous marker before activating the new one, so at most one is lit;
        /// passing the current marker again just re-applies it and re-rotates the camera.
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
        /// Two tweens in sequence, both time-scale independent so they keep running when
        /// Time.timeScale is 0: a one-second linear move of the main camera to a neutral pose, then
        /// a two-second zoom.
        /// </summary>
        private void AnimateStartMission(Action callback)
        {
            var camera = Camera.main;
            var cameraStartRotation = camera.transform.localRotation;
            var cameraStartPosition = camera.transform.localPosition;

            var increaseFOVTween = new Tween<float> ()
                .SetDuration (2f)
                .SetTimeScaleIndependent(true)
                .SetEasing (TweenEasingFunctions.EaseOutExpo)
                .SetStartValue (0f)
                .SetEndValue (1f)
                .OnExecute (value => {
                    // Narrows the field of view from 45 to 15 degrees; EaseOutExpo makes most of
                    // the narrowing happen early.
                    camera.fieldOfView = Mathf.Lerp(45f, 15f, value);
                });
    
            // Captured before either tween plays, so the transition starts from the field of view
            // the camera had when StartMission was called.
            var cameraStartFOV = camera.fieldOfView;

            var TransitionTween = new Tween<float>()
                .SetDuration(1f)
                .SetTimeScaleIndependent(true)
                .SetEasing(TweenEasingFunctions.Linear)
                .SetStartValue(0f)
                .SetEndValue(1f)
                .OnExecute(value => {
                    // At value 0.5 with a starting FOV of 60 this gives 52.5; rotation goes to
                    // identity and position keeps its z while x and y go to 0.
                    camera.fieldOfView = Mathf.Lerp(cameraStartFOV, 45f, value);
                    camera.transform.localRotation = Quaternion.Lerp(cameraStartRotation, Quaternion.Euler(0, 0, 0), value);
                    camera.transform.localPosition = Vector3.Lerp(cameraStartPosition, new Vector3(0, 0, cameraStartPosition.z), value);
                }).OnCompleted(value => {
                    // The zoom is started and the callback called together, so the mission load
                    // begins while the zoom is still running.
                    increaseFOVTween.Play();
                    callback();
                });

            TransitionTween.Play ();
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }
    }
}
