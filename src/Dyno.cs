/*
 * Selectable enemy unit of type Dyno that moves and fires on the ground. Its stat fields,
 * including a projectile speed and a creation price, are only created here for configuration.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class Dyno : BaseUnit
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

        public Dyno()
        {
            // The enemy fraction is assigned at construction, so it is already set before Awake
            // and OnEnable register the unit.
            Fraction = Fractions.Enemy;
        }

        protected override void Awake()
        {
            base.Awake();
            // Selectable even though it is an enemy, unlike the player structures, which turn this
            // off.
            IsSelectable = true;
        }

        public override Units UnitType
        {
            get { return Units.Dyno; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.Ground; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
