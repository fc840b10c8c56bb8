/*
 * Player hero version of Mech: a ground mover with a weapon area of All. It trades the creation
 * price for a restore health speed, and this class only creates its stat fields.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class MechHero : BaseUnit
    {
        public MoveSpeed            MaxSpeed = new MoveSpeed();
        public MaxHealth            MaxHealth = new MaxHealth();
        public AggroRadius          AggroRadius = new AggroRadius();
        public AttackRadius         AttackRadius = new AttackRadius();
        public Damage               Damage = new Damage();
        public SplashRadius         SplashRadius = new SplashRadius();
        public AttackFrequency      AttackFrequency = new AttackFrequency();
        public RestoreHealthSpeed   RestoreHealthSpeed = new RestoreHealthSpeed();

        public MechHero ()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = true;
            // The player fraction is set after base.Awake, as in Mech.
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            // MechHero is its own unit type, separate from Mech, although the two share areas and
            // most stats.
            get { return Units.MechHero; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.All; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
