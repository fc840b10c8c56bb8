/*
 * Describes an enemy ground building with only a health setting and no weapon. The faction is
 * fixed in the constructor, and the overrides supply its type and areas to BaseUnit.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
    public class AlienFactory : BaseUnit, ITransformProvider, IUnit
    {
        public MaxHealth MaxHealth = new MaxHealth();

        public AlienFactory()
        {
            Fraction = Fractions.Enemy;
        }

        protected override void Awake()
        {
            base.Awake();
            // Set after base.Awake, so this value replaces anything the base assigns and the
            // player cannot select the building.
            IsSelectable = false;
        }

        public override Units UnitType
        {
            get { return Units.AlienFactory; }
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
