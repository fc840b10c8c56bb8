/*
 * Abstract base that leaves both route members, next point and reset, to subclasses.
 */
namespace Mars
{
    public abstract class Route : IRoute
    {
        public abstract bool GetNextPoint(out UnityEngine.Vector3 point);

        public abstract void Reset();
    }
}
