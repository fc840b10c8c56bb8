/*
 * An alien router whose tracked units are Hunter, Warrior and Dyno; a new list is built on every
 * read of TrackedUnits.
 */
using System.Collections.Generic;
using Evtebex.Collections;

namespace Mars
{
    public class GroundAlienRouter : BaseAlienRouter
    {
        protected override IList<Units> TrackedUnits => new ZeroList<Units>()
        { 
            Units.Hunter,
            Units.Warrior,
            Units.Dyno
        };
    }
}
