/*
 * Returns a StarterEnum value's name, looked up in the shared enum cache from CompositionRoot.
 */
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
	public static class StarterEnumExtension
	{
		public static string GetName(this StarterEnum name)
		{
			var enumCache = CompositionRoot.GetEnumCache();
			var ret = enumCache.GetName(name);
		
			return ret;
		}
	}
}
