/*
 * A homing projectile that, when retired, spawns a blast effect from the pool at the given
 * position, plays it and then deactivates itself.
 */
using Mars.Effects;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Weapons
{
    public class BluePlasma : HomingProjectile
    {
        protected override void Destroy(Vector3 position)
        {
            var blast = ResourceManager.GetFromPool<WeaponHitEffectEnum, BlastEffectParticles>(WeaponHitEffectEnum.GreenPlasmaBlast);
            blast.transform.position = position;
            blast.Play();
            Disable();
        }
    }
}
