/*
 * Sound playback keyed by enum-constrained values; the second overload also takes an onComplete
 * Action.
 */
using System;

namespace Evtebex.Utils
{
    public interface ISound
    {
        void Play<TEnum>( TEnum sound ) where TEnum : struct, IComparable, IConvertible, IFormattable;
		void Play<TEnum>( TEnum sound, Action onComplete ) where TEnum : struct, IComparable, IConvertible, IFormattable;
    }
}
