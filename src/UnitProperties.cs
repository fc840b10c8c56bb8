/*
 * Reflection returns the first public field on a unit's runtime type whose declared type is
 * exactly T, or default(T) when there is none. The instance form keeps the unit and its type from
 * construction. The static form finds the unit on a component's GameObject on every call. For
 * example, Get<MaxHealth>() on a UnitFactory returns its public MaxHealth field.
 */
using System;
using System.Reflection;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class UnitProperties
    {
        private IUnit Unit;
        private Type UnitType;

        public UnitProperties(IUnit unit)
        {
            Unit = unit;
            UnitType = unit.GetType();
        }

        public T Get<T>()
        {
            var paramType = typeof(T);
            foreach (var field in UnitType.GetFields()) {
                // The types must be exactly equal, so a field declared as a subtype or interface
                // of T does not match. If several fields have type T, the order of GetFields
                // decides which one is returned.
                if (paramType == field.FieldType)
                    return (T)field.GetValue(Unit);
            }
            return default(T);
        }

        public static T Get<T>(Component caller)
        {
            var paramType = typeof(T);
            var unit = caller.gameObject.GetComponentAs<IUnit>();

            var unitType = unit.GetType();
            foreach (var field in unitType.GetFields()) {
                if (paramType == field.FieldType)
                    return (T)field.GetValue(unit);
            }
            return default(T);
        }
    }
}
