/*
 * Looks up a Scenes value's name through the shared enum cache from CompositionRoot.
 */
using Evtebex.Utils;

namespace Mars
{
	public static class ScenesExtension
	{
		public static string GetName(this Scenes value)
		{
			var enumCache = CompositionRoot.GetEnumCache();
			var ret = enumCache.GetName(value);

			return ret;
		}
	}
}
