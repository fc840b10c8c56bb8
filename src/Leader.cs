/*
 * Selectable enemy unit of type Leader that moves and fires on the ground. It holds combat stats
 * with projectile speed, splash radius and a creation price, and this class reads none of them.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class Leader : BaseUnit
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

        public Leader()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = true;
            // The fraction is set after base.Awake and before OnEnable, so the unit is registered
            // already marked as an enemy.
            Fraction = Fractions.Enemy;
        }

        public override Units UnitType
        {
            get { return Units.Leader; }
        }

        public override LocationArea WeaponArea
        {
            // Only ground targets lie in its weapon area.
            get { return LocationArea.Ground; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
