/*
 * A plain List<T> under another name, whose constructors pass straight through to List's.
 */
using System.Collections.Generic;


namespace Evtebex.Collections {
	public class ZeroList<T> : List<T> {
		public ZeroList() {
		}

		public ZeroList(int capacity) : base(capacity) {
		}

		public ZeroList(IEnumerable<T> collection) : base(collection) {
		}
	}
}
