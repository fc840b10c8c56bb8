/*
 * Holds pending video choices (resolution, quality, display, fullscreen) that a settings view
 * steps through, and applies them together when Apply is clicked. Initialize reads the live
 * screen, quality and display state into those indices and shows them, so AttachView must come
 * first because every Init step writes to the view. Volumes are not cached: each read and write
 * goes straight to PlayerPrefs, and each write raises a change event. A display change sets a
 * placeholder resolution first and the chosen one after a short timer wait.
 */
using System;
using System.Collections.Generic;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class GameSettings : IGameSettings
    {
        /// <summary>
        /// PlayerPrefs keys; a volume reads 1 when nothing has been stored yet.
        /// </summary>
        private const string MusicVolumePrefName = "MusicVolume";
        private const string SFXVolumePrefName = "SFXVolume";
        
        private List<Resolution> Resolutions = new List<Resolution>();
        
        /// <summary>
        /// Pending selections, changed by the view's Next and Prev buttons and pushed to the screen
        /// only by ApplySettings.
        /// </summary>
        private int CurrentResolutionIndex;
        private int CurrentQualityIndex;
        private int CurrentDisplayIndex;
        private bool IsFullScreen;
        
        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action Applied = () => { };
        public event Action MusicVolumeChanged = () => { };
        public event Action SFXVolumeChanged = () => { };

        private ITimers Timers;
        private IGameSettingsView View;

        public GameSettings(ITimers timers)
        {
            Timers = timers;
        }

        public void Initialize()
        {
            InitResolutions();
            InitQuality();
            InitDisplay();
            InitFullscreen();
            InitVolume();
        }

        public float MusicVolume
        {
            get
            {
                var value  = PlayerPrefs.GetFloat(MusicVolumePrefName, 1f);
                return value;
            }
            private set
            {
                // The stored value is clamped to 0..1 (1.4 saves 1, -0.2 saves 0), and the event
                // fires on every set, even when the value is unchanged.
                float newValue = Mathf.Clamp01(value);
                PlayerPrefs.SetFloat(MusicVolumePrefName, newValue);

                MusicVolumeChanged();
            }
        }

        public float SFXVolume
        {
            get
            {
                var value = PlayerPrefs.GetFloat(SFXVolumePrefName, 1f);
                return value;
            }
            private set
            {
                float newValue = Mathf.Clamp01(value);
                PlayerPrefs.SetFloat(SFXVolumePrefName, newValue);
               
                SFXVolumeChanged();
            }
        }
        
        public void AttachView(IGameSettingsView view)
        {
            View = view;
            
            // Each call adds handlers, so attaching the same view twice makes every button run its
            // handler twice.
            View.ApplyClicked += ApplySettings;
            View.NextDisplayClicked += NextDisplay;
            View.PrevDisplayClicked += PrevDisplay;
            View.NextFullScreenClicked += NextFullScreen;
            View.NextQualityClicked += NextQuality;
            View.NextResolutionClicked += NextResolution;
            View.PrevFullScreenClicked += PrevFullScreen;
            View.PrevQualityClicked += PrevQuality;
            View.PrevResolutionClicked += PrevResolution;
            View.ResetClicked += ResetSettings;
            View.MusicVolumeChanged += SetMusicVolume;
            View.SFXVolumeChanged += SetSFXVolume;
        }

        private void ApplySettings()
        {
            var selected = Resolutions[CurrentResolutionIndex];
            var current = Screen.currentResolution;
            // Compares size only, not refresh rate.
            bool isCurrentResolution = selected.width == current.width && selected.height == current.height;
            if (!IsFullScreen && isCurrentResolution)
            {
                // A windowed choice at the monitor's own size is replaced by the second-to-last
                // list entry, for example index 3 of 5, and the view is updated to match.
                CurrentResolutionIndex = Resolutions.Count - 2;
                View.ShowResolution(Resolutions[CurrentResolutionIndex]);
            }

            var setting = new VideoSettings();
            setting.Resolution = Resolutions[CurrentResolutionIndex];
            setting.QualityIndex = CurrentQualityIndex;
            setting.IsFullscreen = IsFullScreen;
            setting.DisplayIndex = CurrentDisplayIndex;

            ApplyVideoSettings(setting);

            // Runs after the video settings; when the display changed, it sets the resolution
            // again itself.
            SetDisplayIndex(setting.DisplayIndex);

            Applied();
        }

        private void ApplyVideoSettings(VideoSettings settings)
        {
            Screen.SetResolution(settings.Resolution.width, settings.Resolution.height, settings.IsFullscreen);
            Screen.fullScreen = settings.IsFullscreen;
            QualitySettings.SetQualityLevel(settings.QualityIndex);
        }

        private void ResetSettings()
        {
            // Re-reads the live state, discarding any unapplied selections.
            Initialize();
        }

        private void InitDisplay()
        {
            var displays = new List<Display>(Display.displays);
            // Index of the main display in Display.displays; with one display the setting is
            // hidden, but the index is still set.
            CurrentDisplayIndex = displays.IndexOf(Display.main);

            if (displays.Count == 1)
            {
                View.HideDisplaysSetting();
                return;
            }
            
            View.ShowDisplaysSetting();
            View.ShowDisplay(CurrentDisplayIndex);
        }

        private void InitFullscreen()
        {
            IsFullScreen = Screen.fullScreen;
            View.ShowFullScreen(IsFullScreen);
        }

        private void InitQuality()
        {
            CurrentQualityIndex = QualitySettings.GetQualityLevel();
            View.ShowQuality(CurrentQualityIndex);
        }

        private void InitVolume()
        {
            View.ShowMusicVolume(MusicVolume);
            View.ShowSFXVolume(SFXVolume);
        }
        
        private void InitResolutions()
        {
            // Cleared first so Reset does not append a second copy of every resolution.
            Resolutions.Clear();

            var screenResoutions = Screen.resolutions;
            foreach (var resolution in screenResoutions)
            {
                Resolutions.Add(resolution);
            }

            //Find current resolution
            CurrentResolutionIndex = Resolutions.FindIndex(r =>
            {
                int width = Screen.width;
                int height = Screen.height;
                 
                return r.width == width && r.height == height;
            });

            // A window size missing from Screen.resolutions is appended, so its index is the last
            // one.
            if (CurrentResolutionIndex < 0)
            {
                //If it's user iform resolution, we add it
                var resolution = new Resolution();
                resolution.width = Screen.width;
                resolution.height = Screen.height;
                Resolutions.Add(resolution);
                CurrentResolutionIndex = Resolutions.IndexOf(resolution);
            }

            var resolution1 = Resolutions[CurrentResolutionIndex];
            View.ShowResolution(resolution1);
        }

        private void NextResolution()
        {
            // Clamps at the last entry instead of wrapping.
            CurrentResolutionIndex++;
            if (CurrentResolutionIndex >= Resolutions.Count)
            {
                CurrentResolutionIndex = Resolutions.Count - 1;
            }

            var resolution = Resolutions[CurrentResolutionIndex];
            View.ShowResolution(resolution);
        }

        private void PrevResolution()
        {
            CurrentResolutionIndex--;
            if (CurrentResolutionIndex < 0)
            {
                CurrentResolutionIndex = 0;
            }

            var resolution = Resolutions[CurrentResolutionIndex];
            View.ShowResolution(resolution);
        }

        private void NextQuality()
        {
            var qualityLevelCount = QualitySettings.names.Length;
            
            // The quality index is kept within the range of configured quality names.
            CurrentQualityIndex++;
            if (CurrentQualityIndex >= qualityLevelCount)
            {
                CurrentQualityIndex = qualityLevelCount - 1;
            }
            
            View.ShowQuality(CurrentQualityIndex);
        }
        
        private void PrevQuality()
        {
            var qualityLevelCount = QualitySettings.names.Length;
            
            CurrentQualityIndex--;
            if (CurrentQualityIndex < 0)
            {
                CurrentQualityIndex = 0;
            }
            
            View.ShowQuality(CurrentQualityIndex);
        }
        
        private void NextFullScreen()
        {
            // Next and Prev turn fullscreen on and off instead of toggling it.
            IsFullScreen = true;
            View.ShowFullScreen(IsFullScreen);
        }
        
        private void PrevFullScreen()
        {
            IsFullScreen = false;
            View.ShowFullScreen(IsFullScreen);
        }
        
        private void NextDisplay()
        {
            var displayCount = Display.displays.Length;
            
            // Clamped to the displays present now, not wrapped.
            CurrentDisplayIndex++;
            if (CurrentDisplayIndex >= displayCount)
            {
                CurrentDisplayIndex = displayCount - 1;
            }
            
            View.ShowDisplay(CurrentDisplayIndex);
        }
        
        private void PrevDisplay()
        {
            var displayCount = Display.displays.Length;
            
            CurrentDisplayIndex--;
            if (CurrentDisplayIndex < 0)
            {
                CurrentDisplayIndex = 0;
            }
            
            View.ShowDisplay(CurrentDisplayIndex);
        }

        /// <summary>
        /// If display's index changed, switch resolution to main display back,
        /// then set new active display and resolution
        /// </summary>
        /// <param name="newMonitorIndex"></param>
        private void SetDisplayIndex(int newMonitorIndex)
        {
            // Last applied monitor index from PlayerPrefs, -1 when never stored, so the first
            // apply always proceeds, even for index 0.
            int currentMonitorIndex = PlayerPrefs.GetInt("UnitySelectMonitor", -1);
            if (currentMonitorIndex == newMonitorIndex)
            {
                return;
            }
            
            PlayerPrefs.SetInt("UnitySelectMonitor", newMonitorIndex);
            Debug.Log(currentMonitorIndex + " " + CurrentResolutionIndex);
            // Sets the first list entry now, then the selected one after 0.1 s on the timers; the
            // selected index is read when the wait ends, not now.
            Screen.SetResolution(Resolutions[0].width, Resolutions[0].height, IsFullScreen);
            Timers.Wait(0.1f).Done(()
                => Screen.SetResolution(Resolutions[CurrentResolutionIndex].width, Resolutions[CurrentResolutionIndex].height, IsFullScreen));
        }

        private void SetMusicVolume(float value)
        {
            // Goes through the private setter so the value is clamped, saved and announced.
            MusicVolume = value;
        }

        private void SetSFXVolume(float value)
        {
            SFXVolume = value;
        }
    }
}
