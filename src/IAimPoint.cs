/*
 * Exposes one read-only Vector3 position, with nothing else to implement.
 */
using UnityEngine;

namespace Mars
{
    public interface IAimPoint
    {
        Vector3 Position { get; }
    }
}
