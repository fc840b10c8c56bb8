/*
 * Declares finger hints for tap, double tap, slide and rectangle selection, each shown and hidden,
 * plus promises awaiting a context-menu tap, a double-tap selection or a tap on a clickable.
 */
using System.Collections.Generic;
using Mars.ContextMenu;
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
    public interface ITooltip
    {
        IPromise WaitForFingerTapOnMenu(IContextMenu menu, Units menuItem);

        IPromise WaitForDoubleTapSelection(IUnit unit, Mission.UnitGroup unitGroup);

		void ShowFingerTap(Vector3 position);

		/// <summary>
		/// Unlike the Vector3 overload, this form returns a promise.
		/// </summary>
		IPromise ShowFingerTap(IClickable target);

        void HideFingerTap();

        void ShowFingerDoubleTap(IUnit unit);

        void HideFingerDoubleTap();

		void ShowFingerSlide(IList<IUnit> units);

        void HideFingerSlide();

		void ShowFingerRectSelect(Rect rect);

        void HideFingerRectSelect();
    }
}
