/*
 * Adds a GetName extension for UIEnum that returns the name held for that value in the shared enum
 * cache from CompositionRoot.
 */
namespace Mars
{
    #region

    using Evtebex.Utils;

    #endregion

    public static class UIEnumExtension
    {
        public static string GetName(this UIEnum component)
        {
            var enumCache = CompositionRoot.GetEnumCache();
            var token = enumCache.GetName(component);
            return token;
        }
    }
}
