/*
 * Player turret of type HumanTurret that fires on the ground. It cannot be selected, and it holds
 * combat stats together with a creation price and time. This class reads none of these fields.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class HumanTurret : BaseUnit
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
        public CreationTime     CreationTime = new CreationTime();

        public HumanTurret()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            // Not selectable, so it cannot be picked by selection like the mobile player units,
            // although it is still registered in the repository when enabled.
            IsSelectable = false;
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            get { return Units.HumanTurret; }
        }

        public override LocationArea WeaponArea
        {
            // Attacks only the Ground area, the same as its movement area.
            get { return LocationArea.Ground; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
