/*
 * Selectable enemy unit of type Pterosaur that moves in the Air area and has a weapon area of All.
 * Its stats have no projectile speed or splash radius and are not read here.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class Pterosaur : BaseUnit
    {
        public MoveSpeed        MaxSpeed = new MoveSpeed();
        public MaxHealth        MaxHealth = new MaxHealth();
        public AggroRadius      AggroRadius = new AggroRadius();
        public AttackRadius     AttackRadius = new AttackRadius();
        public Damage           Damage = new Damage();
        public AttackFrequency  AttackFrequency = new AttackFrequency();
        public CreationPrice    CreationPrice = new CreationPrice();

        public Pterosaur()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = true;
            // The enemy fraction is assigned in Awake after base setup.
            Fraction = Fractions.Enemy;
        }

        public override Units UnitType
        {
            get { return Units.Pterosaur; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.All; }
        }

        public override LocationArea MovementArea
        {
            // The only enemy type here that moves in the Air area.
            get { return LocationArea.Air; }
        }
    }
}
