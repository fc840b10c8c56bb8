using System.Collections.Generic;

namespace Mars
{
	/// <summary>
	/// Strings by key. A key with no string stands for itself.
	/// </summary>
	public class Localization : ILocalization
	{
		private readonly Dictionary<string, string> Strings = new Dictionary<string, string>();

		public string this[string key]
		{
			get
			{
				string value;
				return Strings.TryGetValue(key, out value) ? value : key;
			}
		}

		public void Clear()
		{
			Strings.Clear();
		}

		public void Add(string key, string value)
		{
			Strings[key] = value;
		}
	}
}
