/*
 * Declares a pointer shown at a world position and hidden again.
 */
using UnityEngine;

namespace Mars.UI
{
    public interface IAttackPointer
    {
        void Show(Vector3 position);

        void Hide();
    }
}
