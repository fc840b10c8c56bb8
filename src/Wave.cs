/*
 * Serializable data that describes a wave as a delay plus a list of packs, each pack being a unit
 * type and a count, with a helper that totals the units.
 */
using System.Collections.Generic;

namespace Mars
{
    [System.Serializable]
    public class Pack
    {
        public Units Unit;
        public int   Count;
    }

    [System.Serializable]
    public class Wave
    {
        public float      Delay;
        public List <Pack> Packs;

        /// <summary>
        /// Sums Count over all packs, so packs of 3 and 5 give 8 and an empty list gives 0. Packs
        /// must not be null.
        /// </summary>
        public int GetUnitCount ()
        {
            var count = 0;
            for (var i = 0; i < Packs.Count; i++)
            {
                var pack =  Packs[i]; 
                count   += pack.Count;
            }
            return count;
        }
    }
}
