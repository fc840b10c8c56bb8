/*
 * A wall's death plays a pooled explosion effect at the wall's position and rotation. It then
 * calls Health.Die at once, with no delay and without hiding the model.
 */
namespace Mars.UnitBehaviour
{
    using Mars.Effects;
    using Evtebex.Utils;
    using UnityEngine;

    public class HumanWallBehaviour : BuildingBehaviour
    {
        protected override void PrepareForDeath()
        {
            var effect = ResourceManager.GetFromPool<DestroyEffects>(DestroyEffects.HumanWallExplosion);
            var plate = effect.GetComponentAs<IEffect>();
            effect.transform.position = transform.position;
            effect.transform.rotation = transform.rotation;
            plate.Play();
            Health.Die();
        }
    }
}
