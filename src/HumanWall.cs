/*
 * Player wall of type HumanWall: a structure with no weapon that cannot be selected, holding only
 * health, creation price and creation time.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class HumanWall : BaseUnit
    {
        public MaxHealth        MaxHealth = new MaxHealth();
        public CreationPrice    CreationPrice = new CreationPrice();
        public CreationTime     CreationTime = new CreationTime();

        public HumanWall()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = false;
            // Awake sets both flags after base setup; the constructor is empty.
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            get { return Units.HumanWall; }
        }

        public override LocationArea WeaponArea
        {
            // None, because the wall never attacks.
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
