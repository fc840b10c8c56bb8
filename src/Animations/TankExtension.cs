/*
 * Gives each Tank value its clip name by looking it up in the shared enum cache.
 */
using Evtebex.Utils;

namespace Mars.Animations
{
	public static class TankExtension
	{
		public static string GetName(this Tank value)
		{
			var enumCache = CompositionRoot.GetEnumCache();
			var result = enumCache.GetName(value);
			return result;
		}
	}
}
