/*
 * Declares a unit registry with all, human, enemy and selectable lists, add and remove with a
 * removal event, and type lookups: count, presence, first match and all matches.
 */
using System;
using System.Collections.Generic;

namespace Mars
{
    public interface IUnitRepository
    {
        event Action<IUnit> UnitRemoved;

        IList<IUnit> AllUnits { get; }
        IList<IUnit> AllHumans { get; }
        IList<IUnit> AllEnemies { get; }
        IList<IUnit> AllSelectable { get; }

        void Add(IUnit unit);

        void Remove(IUnit unit);

        int CountOf(Units unitType);

        bool Contains(Units unitType);

        IUnit FirstOrDefault(Units unitType);

        IList<IUnit> FindAll(Units unitType);

        /// <summary>
        /// Overloads FindAll to match any of several unit types.
        /// </summary>
        IList<IUnit> FindAll(IList<Units> unitTypes);
    }
}
