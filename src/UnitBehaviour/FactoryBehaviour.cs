/*
 * When a factory dies, it plays a pooled explosion effect at the factory's position and rotation
 * and hides the model. After a two-second wait on its own timers it puts a pooled building
 * placeholder in its place and lets Health finish the death. Both callbacks are registered on the
 * same wait.
 */
namespace Mars.UnitBehaviour
{
    using Mars.Effects;
    using Evtebex.Utils;
    using UnityEngine;

    public class FactoryBehaviour : UnitFactoryBehaviour
    {
        private ITimers LocalTimers;

        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();
            // A Timers component is added to this game object, so the factory's pending death wait
            // belongs to the factory itself.
            LocalTimers = gameObject.AddComponent<Timers>();
        }

        #endregion

        protected override void PrepareForDeath()
        {
            var effect = ResourceManager.GetFromPool<DestroyEffects>(DestroyEffects.FactoryExplosion);
            var plate = effect.GetComponentAs<IEffect>();
            effect.transform.position = transform.position;
            effect.transform.rotation = transform.rotation;
            plate.Play();
            Appearance.Hide();
            LocalTimers
                .Wait(2f)
                .Done(RestorePlaceholder)
                .Done(Health.Die);
        }

        private void RestorePlaceholder()
        {
            // The placeholder is only placed here: it takes the destroyed factory's exact position
            // and rotation.
            var building = ResourceManager.GetFromPool<Units>(Units.BuildingPlaceholder);
            building.transform.position = transform.position;
            building.transform.rotation = transform.rotation;
        }
    }
}
