/*
 * Describes an enemy ground structure that carries a health value only and cannot attack. The
 * overrides give BaseUnit its type and areas, and the constructor sets its faction.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
    public class AlienGenerator : BaseUnit, ITransformProvider, IUnit
    {
        public MaxHealth MaxHealth = new MaxHealth();

        public AlienGenerator()
        {
            Fraction = Fractions.Enemy;
        }

        protected override void Awake()
        {
            base.Awake();
            // Follows base.Awake so the unselectable flag is the last value written during
            // startup.
            IsSelectable = false;
        }

        public override Units UnitType
        {
            get { return Units.AlienGenerator; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
