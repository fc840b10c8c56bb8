/*
 * Contract for a clickable, selectable context menu. Click handlers and show/hide calls come in
 * through methods, and the menu reports its state changes through events: showing with a price
 * provider and screen position, hiding, lock and availability changes, finger-tap hints, and item
 * counts or progress.
 */
using System;
using System.Collections.Generic;

using Mars.Mission;

using Evtebex.Async;

namespace Mars.ContextMenu
{
    public interface IContextMenu : IClickSelect, IClickable
    {
        event Action MenuHiding;
        event Action<IPriceProvider, UnityEngine.Vector2> MenuShowing;
        event Action<Units, bool> LockStatusUpdated;
        event Action<IList<Units>> AvailableStatusUpdated;
        event Action<Units> FingerTapShowing;
        event Action FingerTapHiding;
        event Action<Units, int> ItemCountShowing;
        event Action<Units, float> ItemProgressUpdated;
        event Action ItemCountHiding;

        void OnSpaceAreaClick();
        void OnMenuItemClick(Units unitType);
        void HideMenu();
        /// <summary>
        /// ShowFingerTap alone returns a promise. ShowItemCount and HideMenu return nothing.
        /// </summary>
        IPromise ShowFingerTap(Units unitType);
        void ShowItemCount(Units unitType, int count);
    }
}
