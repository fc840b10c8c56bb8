/*
 * Tests reach on the horizontal plane only, and the comparison is inclusive. For example, (0,5,0)
 * to (3,0,4) gives 25, which is reachable at sqrDistance 25.
 */
namespace Mars
{
    using UnityEngine;

    public static class Measure
    {
        public static bool IsReachable(Vector3 item, Vector3 target, float sqrDistance)
        {
            var xzItem = new Vector3(item.x, 0, item.z);
            var xzTarget = new Vector3(target.x, 0, target.z);

            var isReached = (xzTarget - xzItem).sqrMagnitude <= sqrDistance;
            return isReached;
        }
    }
}
