
/*
 * Holds a turret's stats: health, attack rate, attack and aggro ranges, damage, projectile speed,
 * splash and price, plus a creation time. It has no move speed or armor field, and each stat
 * starts as its own instance.
 */
namespace Mars.GameProperties
{
    public class PropertyTurret : GameProperty
    {
        public MaxHealth MaxHealth = new MaxHealth();

        public AttackRadius AttackRadius = new AttackRadius();

        public AttackFrequency AttackFrequency = new AttackFrequency();

        public AggroRadius AggroRadius = new AggroRadius();

        public Damage Damage = new Damage();

        public ProjectileSpeed BulletSpeed = new ProjectileSpeed();

        public SplashRadius SplashRadius = new SplashRadius();

        public CreationPrice CreationPrice = new CreationPrice();

        public CreationTime CreationTime = new CreationTime();
    }
}
