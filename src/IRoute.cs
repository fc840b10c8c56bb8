/*
 * Declares a route read point by point through a bool-returning GetNextPoint with an out Vector3
 * and restarted by Reset; routers create routes and a collection gathers routers.
 */
using UnityEngine;

namespace Mars
{
    public interface IRoute
    {
        bool GetNextPoint(out Vector3 point);

        void Reset();
    }

    public interface IRouter
    {
        IRoute CreateRoute();
    }

    public interface IRouterCollection
    {
        void Add(IRouter router);
    }
}
