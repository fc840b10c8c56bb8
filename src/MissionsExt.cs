/*
 * Gets a mission's display name from the shared enum cache.
 */
using UnityEngine;

namespace Mars
{
    public static class MissionsExt
    {

        public static string GetName(this Missions value)
        {
            var cache = CompositionRoot.GetEnumCache();
            return cache.GetName(value);
        }


    }
}
