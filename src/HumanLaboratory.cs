/*
 * Static player structure of type HumanLaboratory: it cannot be selected and has no weapon. It
 * only carries health, creation price and creation time values.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class HumanLaboratory : BaseUnit
    {
        public MaxHealth        MaxHealth = new MaxHealth();
        public CreationPrice    CreationPrice = new CreationPrice();
        public CreationTime     CreationTime = new CreationTime();

        public HumanLaboratory()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            // Turned off explicitly, so selection never picks this structure.
            IsSelectable = false;
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            get { return Units.HumanLaboratory; }
        }

        public override LocationArea WeaponArea
        {
            // None marks the unit as unable to attack any area.
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
