/*
 * Player ground unit of type Bazooka that both moves and fires only on the ground. Its public stat
 * fields are created here for configuration, and this class reads none of them.
 */
using Mars.GameProperties;

namespace Mars
{
    public class Bazooka : BaseUnit
    {
        public MoveSpeed MaxSpeed = new MoveSpeed();
        public MaxHealth MaxHealth = new MaxHealth();
        public AggroRadius AggroRadius = new AggroRadius();
        public AttackRadius AttackRadius = new AttackRadius();
        public SplashRadius SplashRadius = new SplashRadius();
        public Damage Damage = new Damage();
        public AttackFrequency AttackFrequency = new AttackFrequency();
        public ProjectileSpeed ProjectileSpeed = new ProjectileSpeed();

        public Bazooka ()
        {
            // The fraction is fixed at construction, before Awake, whereas most other units set it
            // in Awake after base setup.
            Fraction = Fractions.Player;
        }

        protected override void Awake()
        {
            base.Awake();
            // Selectability is set after base.Awake, once the behaviour and the repository are
            // resolved.
            IsSelectable = true;
        }

        public override Units UnitType
        {
            get { return Units.Bazooka; }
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
