/*
 * Treats a unit as unusable if it is null, dying or dead. The null check comes first, so the two
 * calls never run on null.
 */
using Mars;

namespace Mars
{
    public static class IUnitExtention
    {
        public static bool IsNullOrNotAlive (this IUnit unit)
        {
            return unit == null || unit.IsDying() || unit.IsDead();
        }
    }
}
