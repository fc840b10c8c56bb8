/*
 * Gets a Layers value's name from the enum cache of CompositionRoot.
 */
namespace Mars
{
    public static class LayersExt
    {
        public static string GetName(this Layers value)
        {
            var cache = CompositionRoot.GetEnumCache();
            return cache.GetName(value);
        }
    }
}
