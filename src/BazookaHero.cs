/*
 * Player hero counterpart of Bazooka that moves and fires on the ground. Besides the combat stats,
 * it carries a health restore speed and a creation price. This class only creates those fields and
 * reads none of them.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class BazookaHero : BaseUnit
    {
        public MoveSpeed        MaxSpeed = new MoveSpeed();
        public MaxHealth        MaxHealth = new MaxHealth();
        public AggroRadius      AggroRadius = new AggroRadius();
        public AttackRadius     AttackRadius = new AttackRadius();
        public RestoreHealthSpeed RestoreHealthSpeed = new RestoreHealthSpeed();
        public Damage           Damage = new Damage();
        public AttackFrequency  AttackFrequency = new AttackFrequency();
        public ProjectileSpeed  BulletSpeed = new ProjectileSpeed();
        public SplashRadius     SplashRadius = new SplashRadius();
        public CreationPrice    CreationPrice = new CreationPrice();

        public BazookaHero()
        {
            // As in Bazooka, the fraction is set in the constructor rather than in Awake.
            Fraction = Fractions.Player;
        }

        protected override void Awake()
        {
            base.Awake();
            // Set after base.Awake so the base initialisation has completed first.
            IsSelectable = true;
        }

        public override Units UnitType
        {
            get { return Units.BazookaHero; }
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
