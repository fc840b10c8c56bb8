/*
 * Selectable player unit of type Marine that walks on the ground and has a weapon area of All. Its
 * stats have no projectile speed and no splash radius; they are created for configuration and not
 * read here.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class Marine : BaseUnit
    {
        public MoveSpeed        MaxSpeed = new MoveSpeed();
        public MaxHealth        MaxHealth = new MaxHealth();
        public AggroRadius      AggroRadius = new AggroRadius();
        public AttackRadius     AttackRadius = new AttackRadius();
        public Damage           Damage = new Damage();
        public AttackFrequency  AttackFrequency = new AttackFrequency();
        public CreationPrice    CreationPrice = new CreationPrice();

        public Marine ()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = true;
            // The player fraction is assigned in Awake after base setup.
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            get { return Units.Marine; }
        }

        public override LocationArea WeaponArea
        {
            // All lets Marine target the Air area too, unlike the ground-only Mortar and Bazooka
            // from the same factory.
            get { return LocationArea.All; }
        }

		public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
