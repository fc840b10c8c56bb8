/*
 * Supplies an IProjectileEmitter whose Fire takes a target and performs no action.
 */
using Mars.Effects;
using UnityEngine;

namespace Mars.Weapons
{
    public class BulletEmitter : MonoBehaviour, IProjectileEmitter
    {
        public void Fire(IUnit Target)
        {
        }
    }
}
