/*
 * Combines Ground 1 and Air 2 as bit flags, so All is 3.
 */
using System;

namespace Mars
{
    [Flags]
    public enum LocationArea
    {
        None = 0,
        Ground = 1,
        Air = 2,
        All = Ground | Air
    }
}
