/*
 * Selectable enemy unit of type Ghost that walks on the ground but whose weapon area is All. It
 * carries combat stats with a splash radius but no projectile speed, and this class reads none of
 * them.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    public class Ghost : BaseUnit
    {
        public MoveSpeed        MaxSpeed = new MoveSpeed();
        public MaxHealth        MaxHealth = new MaxHealth();
        public AggroRadius      AggroRadius = new AggroRadius();
        public AttackRadius     AttackRadius = new AttackRadius();
        public Damage           Damage = new Damage();
        public AttackFrequency  AttackFrequency = new AttackFrequency();
        public SplashRadius     SplashRadius = new SplashRadius();
        public CreationPrice    CreationPrice = new CreationPrice();

        public Ghost()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            IsSelectable = true;
            // The fraction is set in Awake after base.Awake. The unit has already been built but
            // is not yet registered, because OnEnable runs after Awake.
            Fraction = Fractions.Enemy;
        }

        public override Units UnitType
        {
            get { return Units.Ghost; }
        }

        public override LocationArea WeaponArea
        {
            // All is the widest weapon area used by these unit types, against Ground or None
            // elsewhere.
            get { return LocationArea.All; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
