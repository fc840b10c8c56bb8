using System;
using System.Collections.Generic;


namespace Evtebex.Utils {
	/// <summary>
	/// Makes each value's name string once and returns the same string afterwards.
	/// </summary>
	public class EnumCache : IEnumCache {
		private readonly Dictionary<Type, object> Names = new Dictionary<Type, object>();

		public string GetName<T>(T param) where T : struct, IComparable, IConvertible, IFormattable {
			object cached;
			if (!Names.TryGetValue(typeof(T), out cached)) {
				cached = new Dictionary<T, string>();
				Names.Add(typeof(T), cached);
			}

			var names = (Dictionary<T, string>)cached;
			string name;
			if (!names.TryGetValue(param, out name)) {
				name = param.ToString();
				names.Add(param, name);
			}
			return name;
		}
	}
}
