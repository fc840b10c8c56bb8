/*
 * Same shape as IUnitInfoViewPC: it shows one unit's information, hides it and sets its parent.
 */
using Mars.Mission;

using UnityEngine;

namespace Mars.UI
{
    public interface IUnitInfoWidget
    {
        void Show(IUnit unit);
        void Hide();
        void SetParent(Transform parent);
    }
}
