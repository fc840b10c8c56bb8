using Evtebex.Collections;

namespace Mars
{
    /// <summary>
    /// A list of unit types, e.g. the units a mission lets the player produce.
    /// </summary>
    public class UnitTypeList : ZeroList<Units>
    {
    }
}
