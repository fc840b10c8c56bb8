/*
 * Localization contract keyed by enum values: modules are added per enum type, and strings are
 * fetched by key.
 */
using System;

using Evtebex.Localization;
using UnityEngine;

namespace Evtebex.Localization
{
    public interface ILocalizationManager
    {
        /// <summary>
        /// These constraints admit every enum type, but primitive structs such as int also pass
        /// them.
        /// </summary>
        void Add<TEnum>( LocalizationModule<TEnum> module ) where TEnum : struct, IComparable, IConvertible, IFormattable;

        string Get<TEnum>( TEnum localizationKey, SystemLanguage language ) where TEnum : struct, IComparable, IConvertible, IFormattable;

        string GetSystem<TEnum>( TEnum localizationKey ) where TEnum : struct, IComparable, IConvertible, IFormattable;
    }
}
