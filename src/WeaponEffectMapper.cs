/*
 * Chooses the WeaponHitEffectEnum for a hit. GetHitEffect decides by attacker type, and for some
 * attackers also by target type; GetSplashEffect decides by attacker alone. Unlisted types get
 * None.
 */
namespace Mars
{
    public static class WeaponEffectMapper
    {
        public static WeaponHitEffectEnum GetHitEffect(Units attackerType, Units targetType)
        {
            // Example: a Mech hitting a Warrior goes through RifleHitMapping and gets
            // EffectBloodAlien, while a Mech hitting a Tank falls to that mapping's default,
            // EffectSparks.
            switch (attackerType) {
                case Units.Dyno:
                case Units.Hunter:
                case Units.AlienTurret:
                case Units.AlienAirTurret:
                    return LaserHitMapping(targetType);
                case Units.Pterosaur:
                    return WeaponHitEffectEnum.EffectSplashAlienFlyer;
                case Units.Warrior:
                    return MeleeHitMapping(targetType);
                case Units.Marine:
                    // A Marine attacker gets no hit effect, whatever the target.
                    return WeaponHitEffectEnum.None;
                case Units.Mech:
                case Units.HumanTurret:
                    return RifleHitMapping(targetType);
                case Units.Tank:
                    return RocketHitMapping(targetType);
                default:
                    return WeaponHitEffectEnum.None;

            }
        }

        public static WeaponHitEffectEnum GetSplashEffect(Units attackerType)
        {
            // This is independent of GetHitEffect: a Tank gets both a BazookaExplosion hit and a
            // BazookaExplosion splash, while a Warrior gets a melee hit effect but no splash.
            switch (attackerType) {
                case Units.Dyno:
                case Units.Hunter:
                case Units.AlienTurret:
                case Units.AlienAirTurret:
                    return WeaponHitEffectEnum.GreenPlasmaBlast;
                case Units.AlienGunAntiunit:
                    return WeaponHitEffectEnum.BazookaExplosion;
                case Units.Bazooka:
                case Units.Mortar:
                case Units.Tank:
                case Units.Helicopter:
                case Units.HelicopterHero:
                case Units.BazookaHero:
                case Units.TankHero:
                    return WeaponHitEffectEnum.BazookaExplosion;
                default:
                    return WeaponHitEffectEnum.None;
            }
        }

        /// <summary>
        /// The target is ignored; every hit by these attackers is GreenPlasmaBlast.
        /// </summary>
        private static WeaponHitEffectEnum LaserHitMapping(Units targetType)
        {
            return WeaponHitEffectEnum.GreenPlasmaBlast;
        }

        /// <summary>
        /// Unlisted targets such as Tank or Pterosaur get None here, unlike RifleHitMapping, whose
        /// default is sparks.
        /// </summary>
        private static WeaponHitEffectEnum MeleeHitMapping(Units targetType)
        {
            switch (targetType) {
                case Units.Dyno:
                case Units.Hunter:
                case Units.Warrior:
                    return WeaponHitEffectEnum.EffectBloodAlien;
                case Units.Marine:
                case Units.Bazooka:
                case Units.Mortar:
                    return WeaponHitEffectEnum.EffectBloodHuman;
                case Units.Mech:
                    return WeaponHitEffectEnum.EffectSparks;
                default:
                    return WeaponHitEffectEnum.None;
            }
        } 

        /// <summary>
        /// Any target not listed gets EffectSparks, so no rifle hit is left without an effect.
        /// </summary>
        private static WeaponHitEffectEnum RifleHitMapping(Units targetType)
        {
            switch (targetType) {
                case Units.Dyno:
                case Units.Hunter:
                case Units.Warrior:
                case Units.Pterosaur:
                    return WeaponHitEffectEnum.EffectBloodAlien;
                case Units.Marine:
                case Units.Bazooka:
                case Units.Mortar:
                    return WeaponHitEffectEnum.EffectBloodHuman;
                default:
                    return WeaponHitEffectEnum.EffectSparks;
            }
        }

        /// <summary>
        /// The target is ignored; every Tank hit is BazookaExplosion.
        /// </summary>
        private static WeaponHitEffectEnum RocketHitMapping(Units targetType)
        {
            return WeaponHitEffectEnum.BazookaExplosion;
        }
    }
}
