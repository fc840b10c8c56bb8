/*
 * Names ten hit effects, valued 0 to 9, with None first so a default-initialized value is None.
 */
namespace Mars
{
    public enum WeaponHitEffectEnum
    {
        None,

        GreenPlasmaBlast,
        BluePlasmaBlast,

        BazookaExplosion,

        EffectBloodAlien,
        EffectBloodHuman,

        EffectSparks,
        EffectSplashAlienFlyer,
        AreaDamageExplosion,
        Explosion01
    }
}
