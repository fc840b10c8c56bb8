/*
 * Gets an effect's name through the shared enum cache from the composition root.
 */
using Evtebex.Utils;

namespace Mars
{
    public static class WeaponHitEffectEnumExtension
    {
        public static string GetName(this WeaponHitEffectEnum effect)
        {
            IEnumCache ec = CompositionRoot.GetEnumCache();
            string name = ec.GetName(effect);

            return name;
        }
    }
}
