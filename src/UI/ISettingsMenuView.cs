/*
 * Settings menu that can be shown, hidden and placed under a parent transform.
 */
using UnityEngine;

namespace Mars.UI
{
    public interface ISettingsMenuView
    {
        void SetParent(Transform transform);
        void Show();
        void Hide();
    }
}
