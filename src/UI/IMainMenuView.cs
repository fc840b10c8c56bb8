/*
 * Main menu contract that raises one event per button. DebugClicked passes a bool and
 * SettingsApplying passes VideoSettings. SetDebugToggle sets the debug toggle's state from outside
 * the view.
 */
using System;

namespace Mars.UI
{
    public interface IMainMenuView
    {
        event Action IntroClicked;
        event Action CampaignClicked;
        event Action SettingsClicked;
        event Action<bool> DebugClicked;
        event Action ExitClicked;
        event Action<VideoSettings> SettingsApplying;

        void Show();
        void Hide();
        void ShowButtons();
        void HideButtons();
        void SetParent(UnityEngine.Transform parent);
        void SetDebugToggle(bool isOn);
    }
}
