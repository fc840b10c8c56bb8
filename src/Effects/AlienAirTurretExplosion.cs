/*
 * Turret explosion for the alien air turret; it exposes three transforms and uses the second big
 * explosion sound.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Effects
{
    public class AlienAirTurretExplosion : TurretExplosion
    {
        public Transform Left;
        public Transform Right;
        public Transform Center;

        protected override Sounds ExplosionSound
        {
            get { return Sounds.BigExplosion02; }
        }
    }
}
