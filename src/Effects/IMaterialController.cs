/*
 * Toggles active state and assigns a Unity shared material, both returning nothing.
 */
using UnityEngine;

namespace Mars.Effects
{
    public interface IMaterialController
    {
        void SetActive(bool status);
        void SetSharedMaterial(Material material);
    }
}
