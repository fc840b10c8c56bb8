/*
 * A route that returns a uniformly random stored point on each request, so points may repeat and
 * the route never reports an end.
 */
using System.Collections.Generic;
using Evtebex.Collections;
using UnityEngine;

namespace Mars
{
    public class RandomizeRoute : Route
    {
        IList<Vector3> Points = new ZeroList<Vector3>();
        int LastIndex;

        public RandomizeRoute()
        {
            LastIndex = 0;
        }

        public override bool GetNextPoint(out Vector3 point)
        {
            // Needs at least one point, and picks from all of them on every call regardless of
            // earlier picks.
            int nextPoint = UnityEngine.Random.Range(0, Points.Count);
            point = Points[nextPoint];
            LastIndex = nextPoint;
            return true;
        }

        public void AddPoint(Vector3 point)
        {
            Points.Add(point);
        }

        public override void Reset()
        {
            LastIndex = 0;
        }
    }
}
