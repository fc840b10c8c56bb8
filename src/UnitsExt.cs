/*
 * Gives a unit type's name through the shared enum cache.
 */
namespace Mars
{
    public static class UnitsExt
    {
        public static string GetName(this Units value)
        {
            var cache = CompositionRoot.GetEnumCache();
            return cache.GetName(value);
        }
    }
}
