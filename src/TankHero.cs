/*
 * Player hero version of Tank: a ground-only mover and shooter. It carries a restore health speed
 * in place of a creation price, and this class only creates its stat fields.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class TankHero : BaseUnit
    {
        public MoveSpeed            MaxSpeed = new MoveSpeed();
        public MaxHealth            MaxHealth = new MaxHealth();
        public AggroRadius          AggroRadius = new AggroRadius();
        public AttackRadius         AttackRadius = new AttackRadius();
        public Damage               Damage = new Damage();
        public AttackFrequency      AttackFrequency = new AttackFrequency();
        public SplashRadius         SplashRadius = new SplashRadius();
        public RestoreHealthSpeed   RestoreHealthSpeed = new RestoreHealthSpeed();

        public TankHero ()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = true;
            // The fraction is set after base.Awake, in the same order as in Tank.
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            // TankHero is its own unit type, separate from Tank.
            get { return Units.TankHero; }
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
