/*
 * Mission selector that reports button touches, planet touches, planet drags and mission selection
 * through events. Drag events carry a Vector2 and selection events carry a Missions value. Callers
 * fill the buttons with SetMissionButtons or AddMissionButton.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Mars.UI
{
    public interface IHorizontalMissionSelectorView
    {
        event Action StartButtonTouched;
        event Action MenuButtonTouched;
        event Action<Vector2> PlanetDragged;
        event Action<Vector2> PlanetDragCompleted;
        event Action PlanetTouched;
        event Action<Missions> MissionSelecting;
        event Action<Missions> MissionSelected;

        void Show();
        void Hide();
        void SetParent(Transform parent);
        void SelectMission(Missions mission);
        void SetMissionButtons(IList<Missions> missions);
        void AddMissionButton(Missions mission);
        void SetCurrentMission(Missions mission);
    }
}
