/*
 * Neutral structure of type IceBlock, with no weapon and no selection, holding only health,
 * creation price and creation time.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class IceBlock : BaseUnit
    {
        public MaxHealth        MaxHealth = new MaxHealth();
        public CreationPrice    CreationPrice = new CreationPrice();
        public CreationTime     CreationTime = new CreationTime();

        public IceBlock ()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = false;
            // Neutral, rather than Player or Enemy, which sets the block apart from both sides.
            Fraction = Fractions.Neutral;
        }

        public override Units UnitType
        {
            get { return Units.IceBlock; }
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
