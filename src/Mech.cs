/*
 * Selectable player unit of type Mech that moves on the ground and has a weapon area of All. It
 * carries splash radius and creation price stats but no projectile speed, and this class reads
 * none of them.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class Mech : BaseUnit
    {
        public MoveSpeed        MaxSpeed = new MoveSpeed();
        public MaxHealth        MaxHealth = new MaxHealth();
        public AggroRadius      AggroRadius = new AggroRadius();
        public AttackRadius     AttackRadius = new AttackRadius();
        public Damage           Damage = new Damage();
        public AttackFrequency  AttackFrequency = new AttackFrequency();
        public SplashRadius     SplashRadius = new SplashRadius();
        public CreationPrice    CreationPrice = new CreationPrice();

        public Mech ()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = true;
            // Set in Awake once base.Awake has resolved the behaviour and the repository.
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            get { return Units.Mech; }
        }

        public override LocationArea WeaponArea
        {
            // Its weapon area is All, while its movement area is only Ground.
            get { return LocationArea.All; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
