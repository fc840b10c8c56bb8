/*
 * Describes an enemy ground building with health and no weapon. Its faction comes from the
 * constructor, and its type and areas come from the overrides that BaseUnit reads.
 */
#region

using Mars.GameProperties;
using UnityEngine;

#endregion

namespace Mars
{
    public class AlienLab : BaseUnit, ITransformProvider, IUnit
    {
        public MaxHealth MaxHealth = new MaxHealth();

        public AlienLab()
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
            get { return Units.AlienLab; }
        }

        public override LocationArea WeaponArea
        {
            // No attack area, so this building never targets anything.
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
