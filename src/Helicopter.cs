/*
 * Selectable player unit of type Helicopter, one of the few whose movement area is Air, with a
 * weapon area of All. The stat fields, including projectile speed and creation price, are created
 * here and read elsewhere, if anywhere.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class Helicopter : BaseUnit
    {
        public MoveSpeed        MaxSpeed = new MoveSpeed();
        public MaxHealth        MaxHealth = new MaxHealth();
        public AggroRadius      AggroRadius = new AggroRadius();
        public AttackRadius     AttackRadius = new AttackRadius();
        public Damage           Damage = new Damage();
        public AttackFrequency  AttackFrequency = new AttackFrequency();
        public ProjectileSpeed  BulletSpeed = new ProjectileSpeed();
        public SplashRadius     SplashRadius = new SplashRadius();
        public CreationPrice    CreationPrice = new CreationPrice();

        public Helicopter ()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = true;
            // Set in Awake after base setup and before OnEnable registers the unit with the
            // repository.
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            get { return Units.Helicopter; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.All; }
        }

        public override LocationArea MovementArea
        {
            // The unit moves in the Air area, while most unit types here move on Ground.
            get { return LocationArea.Air; }
        }
    }
}
