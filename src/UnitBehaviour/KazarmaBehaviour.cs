/*
 * Replaces this building, when it dies, with an explosion, a pause and a placeholder building.
 * Awake adds a private timer component that PrepareForDeath uses for the pause.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars.UnitBehaviour
{
    public class KazarmaBehaviour : UnitFactoryBehaviour
    {
        Evtebex.Utils.ITimers LocalTimers;

        protected override void Awake()
        {
            base.Awake();
            LocalTimers = gameObject.AddComponent<Evtebex.Utils.Timers>();
        }

        protected override void PrepareForDeath()
        {
            // The pooled effect takes the building's pose before it plays, so the explosion
            // appears where the building stood.
            var effect = ResourceManager.GetFromPool(Effects.DestroyEffects.KazarmaExplosion);
            var effectComponent = effect.GetComponentAs<Effects.IEffect>();
            effect.transform.position = transform.position;
            effect.transform.rotation = transform.rotation;
            effectComponent.Play();
            
            
            Appearance.Hide();
            // Both callbacks are registered on the same 2-second wait, Die first, so the hidden
            // building lingers for that pause before the placeholder is placed at its pose.
            LocalTimers.Wait(2f).Done(Health.Die).Done(RestorePlaceholder);
        }

        void RestorePlaceholder()
        {
            var placeholder = ResourceManager.GetFromPool(Units.BuildingPlaceholder);
            placeholder.transform.position = transform.position;
            placeholder.transform.rotation = transform.rotation;
        }
    }
}
