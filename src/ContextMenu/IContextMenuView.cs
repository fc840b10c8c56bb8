/*
 * View side of the context menu. It reports item clicks and empty-space clicks through events. It
 * receives display commands for availability, lock state, finger-tap hints, item counts and
 * progress.
 */
using System;
using System.Collections.Generic;

using Mars.Mission;

using UnityEngine;

namespace Mars.ContextMenu
{
    public interface IContextMenuView
    {
        event Action<Units> MenuItemClicked;
        event Action SpaceAreaClicked;

        void SetParent(Transform parent);

        void SetAvailable(IList<Units> availableUnits);
        void UpdateLockStatus(Units unitType, bool status);
        void Hide();
        /// <summary>
        /// Show takes the same price provider and screen position that IContextMenu.MenuShowing
        /// carries.
        /// </summary>
        void Show(IPriceProvider provider, Vector2 screenPosition);
        void ShowFingerTap(Units unitType);
        void HideFingerTap();
        void ShowItemCount(Units unitType, int count);
        void SetItemProgress(Units unitType, float value);
    }
}
