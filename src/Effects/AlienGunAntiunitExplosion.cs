/*
 * Turret explosion for the alien anti-unit gun; it exposes barrel and rotation transforms and uses
 * the second big explosion sound.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Effects
{
    public class AlienGunAntiunitExplosion : TurretExplosion
    {
        public Transform Barrel;
        public Transform HorizontalRotation;

        protected override Sounds ExplosionSound
        {
            get { return Sounds.BigExplosion02; }
        }
    }
}
