/*
 * Chooses the projectile a shooting unit fires from its unit type alone.
 */
namespace Mars
{
    public static class BulletMapper
    {
        /// <summary>
        /// The projectile each shooting unit fires, named after it. Units without one of their own
        /// fire the marine's mortar bullet.
        /// </summary>
        public static Projectiles GetBullet(Units unitType)
        {
            switch (unitType) {
                // The bazooka and its hero fire different projectiles.
                case Units.Bazooka:
                    return Projectiles.HumanMarineBazookaBullet;
                case Units.BazookaHero:
                    return Projectiles.BazookaRocket;
                // Both helicopter types share one bullet.
                case Units.Helicopter:
                case Units.HelicopterHero:
                    return Projectiles.HumanHelicopterBullet;
                case Units.Dyno:
                    return Projectiles.AlienDynoBullet;
                case Units.Hunter:
                    return Projectiles.AlienHunterBullet;
                case Units.Pterosaur:
                    return Projectiles.AlienFlyerBullet;
                case Units.Warrior:
                    return Projectiles.AlienWarriorBullet;
                case Units.AlienTurret:
                    return Projectiles.AlienGunSingleBullet;
                case Units.AlienGunAntiunit:
                    return Projectiles.AlienTurretAntiunit;
                // Every type not listed above gets this bullet, including Marine, Mortar,
                // MarineHero and the tanks.
                default:
                    return Projectiles.HumanMarineMortarBullet;
            }
        }
    }
}
