
/*
 * Holds a tank's stat objects, with the same ten fields as the humanoid set. Every field is
 * initialized to a fresh instance, so changing one tank property object's stat leaves other
 * objects untouched.
 */
namespace Mars.GameProperties
{
    public class PropertyTank : GameProperty
    {
        public MaxHealth MaxHealth = new MaxHealth();

        public MoveSpeed MaxSpeed = new MoveSpeed();

        public Armor MaxArmor = new Armor();

        public AggroRadius AggroRadius = new AggroRadius();

        public AttackRadius AttackRadius = new AttackRadius();

        public Damage Damage = new Damage();

        public AttackFrequency AttackFrequency = new AttackFrequency();

        public ProjectileSpeed BulletSpeed = new ProjectileSpeed();

        public SplashRadius SplashRadius = new SplashRadius();

        public CreationPrice CreationPrice = new CreationPrice();
    }
}
