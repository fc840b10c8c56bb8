/*
 * Describes an enemy ground structure that has health but no weapon. The constructor marks it as
 * an enemy, and BaseUnit reads its type and areas from the overrides.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
    public class AlienAntenna : BaseUnit, ITransformProvider, IUnit
    {
        public MaxHealth MaxHealth = new MaxHealth();

        public AlienAntenna()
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
            get { return Units.AlienAntenna; }
        }

        public override LocationArea WeaponArea
        {
            // None gives this unit no area to attack, which matches its lack of any attack
            // settings.
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
