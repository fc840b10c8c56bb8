/*
 * Names eleven projectile kinds, valued 0 to 10; HumanMarineBazookaBullet and BazookaRocket are
 * separate values.
 */
namespace Mars
{
    public enum Projectiles
    {
        HumanMarineMortarBullet,

        AlienGunSingleBullet,

        HumanMarineBazookaBullet,

        AlienDynoBullet,

        AlienHunterBullet,

        AlienFlyerBullet,

        HumanHelicopterBullet,

        AlienWarriorBullet,

        AlienTurretAntiunit,

        BluePlasmaProjectile,

        BazookaRocket
    }
}
