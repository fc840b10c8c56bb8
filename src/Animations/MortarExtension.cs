/*
 * Maps a Mortar value to its clip name through the shared enum cache obtained from
 * CompositionRoot.
 */
using Mars.GameProperties;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Animations
{
    public static class MortarExtension
    {
        public static string GetName(this Mortar animation)
        {
            IEnumCache cache = CompositionRoot.GetEnumCache();
            return cache.GetName(animation);
        }
    }
}
