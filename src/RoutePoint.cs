/*
 * Immutable value pairing a position with its step number and an end-of-route flag, all set once
 * by the constructor.
 */
namespace Mars
{
    public struct RoutePoint
    {
        public readonly UnityEngine.Vector3 Point;
        public readonly int RouteStep;
        public readonly bool EndOfRoute;

        public RoutePoint(UnityEngine.Vector3 point, int routeStep, bool endOfRoute)
        {
            Point = point;
            RouteStep = routeStep;
            EndOfRoute = endOfRoute;
        }
    }
}
