/*
 * HUD contract. PauseClicked reports the pause button, setters push time and Karmium values, and
 * elements toggle through show/hide pairs. Animated panel, letterbox and fade calls return
 * promises, so callers can wait until the transition finishes.
 */
using System;

using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IHUDView
    {
        event Action PauseClicked;

        void SetTimeValue(float value);
        void SetKarmiumValue(int value);
        void ShowInfoPanel();
        void HideInfoPanel();
        IPromise ShowInfoPanelAnimated();
        IPromise HideInfoPanelAnimated();
        void ShowSelectAllButton();
        void HideSelectAllButton();
        void Show();
        void Hide();
        void ShowPauseButton();
        void HidePauseButton();
        void ShowPauseHint();
        void HidePauseHint();
        void ShowResourcesHint();
        void HideResourcesHint();
        IPromise ShowLetterbox();
        IPromise HideLetterbox();
        /// <summary>
        /// Fades take their duration as a float.
        /// </summary>
        IPromise FadeIn(float duration);
        IPromise FadeOut(float duration);
    }
}
