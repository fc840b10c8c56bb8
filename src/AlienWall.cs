/*
 * Describes an enemy ground barrier with health and no weapon. The constructor sets its faction,
 * and BaseUnit reads its type and areas from the overrides.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
    public class AlienWall : BaseUnit, ITransformProvider, IUnit
    {
        public MaxHealth MaxHealth = new MaxHealth();

        public AlienWall()
        {
            Fraction = Fractions.Enemy;
        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = false;
        }

        public override Units UnitType
        {
            get { return Units.AlienWall; }
        }

        public override LocationArea WeaponArea
        {
            // None leaves the wall without any target area.
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
