/*
 * Vertical mission selector that reports start, menu and item clicks through events. IsActive
 * exposes its state. Callers toggle its buttons, tween to a mission, show mission details and fill
 * the list with SetMissionButtons or AddMissionButton.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Mars.UI
{
    public interface IVerticalMissionSelectorView
    {
        event Action StartButtonClicked;
        event Action MenuButtonClicked;
        event Action<Missions> ItemClicked;

        bool IsActive { get; }

        void Show();
        void ShowTopInfoContainer();
        void ShowMissionNumber(Missions mission);
        void ShowDescriptionAnimated(Missions mission);
        void Hide();
        void HideMissionInfo();
        void SetStartButtonActive(bool active);
        void SetBackButtonActive(bool active);
        void TweenToMission(Missions mission);
        void SetParent(Transform parent);
        void SetMissionButtons(IList<Missions> missions);
        void AddMissionButton(Missions mission);
        void SetCurrentMission(Missions mission);
    }
}
