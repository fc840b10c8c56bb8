/*
 * Turret explosion for the alien turret; it exposes its barrel transform, uses the first big
 * explosion sound and sets the inherited Power to 350.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Effects
{
    public class AlienTurretExplosion : TurretExplosion
    {
        public Transform Barrel;

        public AlienTurretExplosion()
        {
            Power = 350f;
        }

        protected override Sounds ExplosionSound
        {
            get { return Sounds.BigExplosion01; }
        }
    }
}
