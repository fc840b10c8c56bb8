using System;
using System.Collections.Generic;
using Evtebex.Collections;

namespace Mars
{
    /// <summary>
    /// Every enabled unit of the level. Units add themselves on enable and leave on disable. The
    /// side lists are made on each read from the units' current fractions, since a unit may
    /// change sides while it lives.
    /// </summary>
    public class UnitRepository : IUnitRepository
    {
        public event Action<IUnit> UnitRemoved = (unit) => { };

        private readonly List<IUnit> Registered = new ZeroList<IUnit>();

        public IList<IUnit> AllUnits
        {
            get { return new ZeroList<IUnit>(Registered); }
        }

        public IList<IUnit> AllHumans
        {
            get { return FindAll(unit => unit.Fraction == Fractions.Player); }
        }

        public IList<IUnit> AllEnemies
        {
            get { return FindAll(unit => unit.Fraction == Fractions.Enemy); }
        }

        public IList<IUnit> AllSelectable
        {
            get { return FindAll(unit => unit.IsSelectable); }
        }

        public void Add(IUnit unit)
        {
            if (!Registered.Contains(unit))
            {
                Registered.Add(unit);
            }
        }

        /// <summary>
        /// UnitRemoved fires only for a unit that was here.
        /// </summary>
        public void Remove(IUnit unit)
        {
            if (Registered.Remove(unit))
            {
                UnitRemoved(unit);
            }
        }

        public int CountOf(Units unitType)
        {
            return FindAll(unitType).Count;
        }

        public bool Contains(Units unitType)
        {
            return FirstOrDefault(unitType) != null;
        }

        public IUnit FirstOrDefault(Units unitType)
        {
            for (int i = 0; i < Registered.Count; i++)
            {
                if (Registered[i].UnitType == unitType)
                {
                    return Registered[i];
                }
            }
            return null;
        }

        public IList<IUnit> FindAll(Units unitType)
        {
            return FindAll(unit => unit.UnitType == unitType);
        }

        public IList<IUnit> FindAll(IList<Units> unitTypes)
        {
            return FindAll(unit => unitTypes.Contains(unit.UnitType));
        }

        private IList<IUnit> FindAll(Predicate<IUnit> match)
        {
            var found = new ZeroList<IUnit>();
            for (int i = 0; i < Registered.Count; i++)
            {
                if (match(Registered[i]))
                {
                    found.Add(Registered[i]);
                }
            }
            return found;
        }
    }
}
