/*
 * On death, takes an explosion effect from the pool, places it at the wall's position and
 * rotation, plays it, and calls Health.Die at once without waiting for the effect.
 */
using Mars.Effects;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class AlienWallBehaviour : BuildingBehaviour
    {
        protected override void PrepareForDeath()
        {
            var effect = ResourceManager.GetFromPool(DestroyEffects.AlienWallExplosion);
            var destroyEffect = effect.GetComponentAs<IEffect>();
            effect.transform.position = transform.position;
            effect.transform.rotation = transform.rotation;
            destroyEffect.Play();
            Health.Die();
        }
    }
}
