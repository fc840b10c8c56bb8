/*
 * Describes an enemy flying unit with a move speed and health but no weapon. Unlike the other
 * alien units shown, it stays selectable.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
    public class AlienTransport : BaseUnit, ITransformProvider, IUnit
    {
        public MoveSpeed MaxSpeed = new MoveSpeed();
        public MaxHealth MaxHealth = new MaxHealth();

        public AlienTransport()
        {
            Fraction = Fractions.Enemy;
        }

        protected override void Awake()
        {
            base.Awake();
            // Set to true after base.Awake, so this enemy can be selected, whereas every other
            // enemy unit shown sets false.
            IsSelectable = true;
        }

        public override Units UnitType
        {
            get { return Units.AlienTransport; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Air; }
        }
    }
}
