/*
 * Looks up a string name for an enum-constrained value.
 */
using System;

namespace Evtebex.Utils
{
    public interface IEnumCache
    {
        string GetName<T>( T param ) where T : struct, IComparable, IConvertible, IFormattable;
    }
}
