/*
 * Groups the stat objects a humanoid unit carries, from health, speed and armor to attack,
 * projectile and price values. Each field starts as its own new instance, so no two property
 * objects share a stat.
 */
namespace Mars.GameProperties
{
    public class PropertyHumanoid: GameProperty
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
