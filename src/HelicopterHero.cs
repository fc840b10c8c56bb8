/*
 * Player hero version of Helicopter, which flies in the Air area and has a weapon area of All. It
 * swaps the creation price for a restore health speed, and this class reads none of its stat
 * fields.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class HelicopterHero : BaseUnit
    {
        public MoveSpeed            MaxSpeed = new MoveSpeed();
        public MaxHealth            MaxHealth = new MaxHealth();
        public AggroRadius          AggroRadius = new AggroRadius();
        public AttackRadius         AttackRadius = new AttackRadius();
        public Damage               Damage = new Damage();
        public AttackFrequency      AttackFrequency = new AttackFrequency();
        public ProjectileSpeed      BulletSpeed = new ProjectileSpeed();
        public SplashRadius         SplashRadius = new SplashRadius();
        public RestoreHealthSpeed   RestoreHealthSpeed = new RestoreHealthSpeed();

        public HelicopterHero()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = true;
            // The fraction is assigned after base.Awake, in the same order as in Helicopter.
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            // HelicopterHero is its own unit type, separate from Helicopter, even though the two
            // have the same areas.
            get { return Units.HelicopterHero; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.All; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Air; }
        }
    }
}
