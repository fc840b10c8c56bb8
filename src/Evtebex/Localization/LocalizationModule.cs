/*
 * Stores texts per language and key, with Add filling the table and TryGet reading it, and with no
 * fallback to another language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Evtebex.Localization {
	/// <summary>
	/// The texts of one set of localization keys (TEnum), per language.
	/// </summary>
	public class LocalizationModule<TEnum> where TEnum : struct, IComparable, IConvertible, IFormattable {
		private readonly Dictionary<SystemLanguage, Dictionary<TEnum, string>> Texts = new Dictionary<SystemLanguage, Dictionary<TEnum, string>>();

		public void Add(SystemLanguage language, TEnum key, string text) {
			Dictionary<TEnum, string> texts;
			if (!Texts.TryGetValue(language, out texts)) {
				texts = new Dictionary<TEnum, string>();
				Texts.Add(language, texts);
			}
			// Indexer assignment, so adding the same key twice keeps the last text.
			texts[key] = text;
		}

		public bool TryGet(TEnum key, SystemLanguage language, out string text) {
			Dictionary<TEnum, string> texts;
			text = null;
			// Fails, leaving text null, when the language has no texts at all or lacks this key.
			return Texts.TryGetValue(language, out texts) && texts.TryGetValue(key, out text);
		}
	}
}
