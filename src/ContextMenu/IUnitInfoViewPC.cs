/*
 * Shows or hides information for one unit under a given parent transform.
 */
using Mars.Mission;

using UnityEngine;

namespace Mars.ContextMenu
{
    public interface IUnitInfoViewPC
    {
        void Show(IUnit unit);
        void Hide();
        void SetParent(Transform parent);
    }
}
