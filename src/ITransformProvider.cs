/*
 * Declares a Transform with Enable and Disable calls; IUnit and IUnitGroup both inherit it.
 */
using UnityEngine;

namespace Mars
{
    public interface ITransformProvider
    {
        Transform Transform { get; }
        void Enable();
        void Disable();
    }
}
