/*
 * Resolves a Bazooka animation value to its name through the shared enum cache; BazookaAnimator
 * uses these names as clip keys.
 */
using Evtebex.Utils;

namespace Mars.Animations
{
	public static class BazookaExtension
	{
		public static string GetName(this Bazooka layer)
		{
			var enumCache = CompositionRoot.GetEnumCache();
			var result = enumCache.GetName(layer);
			return result;
		}

	}
}
