/*
 * Exposes a fragment's Unity Rigidbody and a parameterless Reset.
 */
using UnityEngine;

namespace Mars.Effects
{
    public interface IExplosionFragment
    {
        Rigidbody RigidBody { get; }

        void Reset();
    }
}
