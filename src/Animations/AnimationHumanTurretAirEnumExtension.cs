/*
 * Resolves an AntiAircraftGun animation value to its name through the shared enum cache from the
 * composition root.
 */
using Evtebex.Utils;

namespace Mars.Animations
{
	public static class AnimationHumanTurretAirEnumExtension 
	{
		public static string GetName(this AntiAircraftGun animation)
		{
			var enumCache = CompositionRoot.GetEnumCache();
			var result = enumCache.GetName(animation);
			return result;
		}
	}
}
