namespace Evtebex.Utils {
	/// <summary>
	/// Guards a setup that may be reached more than once: IsAwaked is false on its first read
	/// and true on every later one. Works as a plain field, without new.
	/// </summary>
	public struct Awaker {
		private bool Awaked;

		public bool IsAwaked {
			get {
				var result = Awaked;
				Awaked = true;
				return result;
			}
		}
	}
}
