/*
 * A router whose CreateRoute always returns null, giving callers no route.
 */
using UnityEngine;

namespace Mars
{
    internal class RouterMockup : IRouter
    {
        public IRoute CreateRoute()
        {
            return null;
        }
    }
}
