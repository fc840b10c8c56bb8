using System;


namespace Evtebex.Collections {
	public static class ArrayExtensions {
		/// <summary>
		/// The array's items, in order, as a list of T; for an untyped array such as
		/// Enum.GetValues gives.
		/// </summary>
		public static ZeroList<T> ToList<T>(this Array array) {
			var list = new ZeroList<T>(array.Length);
			foreach (T item in array) {
				list.Add(item);
			}
			return list;
		}
	}
}
