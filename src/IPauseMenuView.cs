/*
 * Declares a pause menu shown with a mission index and name, raising exit and resume events,
 * toggling a resume hint and exposing a settings panel.
 */
using System;
using UnityEngine;

namespace Mars
{
    public interface IPauseMenuView
    {
        event Action ExitClicked;

        event Action ResumeClicked;

        RectTransform GameSettingsPanel { get; }

        void Show(int missionIndex, string missionName);

        void Hide();

        void ShowResumeHint();

        void HideResumeHint();
    }
}
