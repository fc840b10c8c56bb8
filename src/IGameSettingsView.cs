/*
 * Declares a settings screen that reports input as events and receives values to display: next and
 * previous events for resolution, quality, fullscreen and display, reset, apply and back clicks,
 * and float volume changes.
 */
using System;
using UnityEngine;

namespace Mars
{
    public interface IGameSettingsView
    {
        event Action NextResolutionClicked;

        event Action PrevResolutionClicked;

        event Action NextQualityClicked;

        event Action PrevQualityClicked;

        event Action NextFullScreenClicked;

        event Action PrevFullScreenClicked;

        event Action NextDisplayClicked;

        event Action PrevDisplayClicked;

        event Action ResetClicked;

        event Action ApplyClicked;

        event Action BackClicked;

        event Action<float> MusicVolumeChanged;

        event Action<float> SFXVolumeChanged;

		/// <summary>
		/// Read-side counterparts to the volume events, giving current values without waiting for a
		/// change.
		/// </summary>
		float MusicVolumeValue { get; }

		float SFXVolumeValue { get; }

		void Show();
		
		void Hide();

        /// <summary>
        /// Shows or hides the display option as a whole; ShowDisplay separately sets the shown
        /// index.
        /// </summary>
        void ShowDisplaysSetting();

        void HideDisplaysSetting();

        void ShowResolution(Resolution resolution);

        void ShowDisplay(int displayIndex);

        void ShowFullScreen(bool isFullscreen);

        void ShowQuality(int qualityIndex);

        void ShowMusicVolume(float value);

        void ShowSFXVolume(float value);
    }
}
