/*
 * Declares a holder that collects Transform pivots one at a time.
 */
using UnityEngine;

namespace Mars
{
    public interface IPivotHolder
    {
        void AddPivot(Transform pivot);
    }
}
