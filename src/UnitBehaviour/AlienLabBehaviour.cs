/*
 * On death, plays a pooled explosion at the lab's position and rotation and calls Health.Die in
 * the same call, without hiding the model or waiting.
 */
using Mars.Effects;
using Evtebex.Utils;

namespace Mars.UnitBehaviour
{
    public class AlienLabBehaviour : BuildingBehaviour
    {
        protected override void PrepareForDeath()
        {
            var prefab = ResourceManager.GetFromPool(DestroyEffects.AlienLabExplosion);
            var effect = prefab.GetComponentAs<IEffect>();
            prefab.transform.position = transform.position;
            prefab.transform.rotation = transform.rotation;
            effect.Play();
            Health.Die();
        }
    }
}
