/*
 * Declares a point source returning a Vector3, and a collection that takes such points.
 */
using UnityEngine;

namespace Mars
{
    public interface IExplosionPoint
    {
        Vector3 Get();
    }

    public interface IExplosionPointCollection
    {
        void Add(IExplosionPoint point);
    }
}
