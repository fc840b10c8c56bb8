/*
 * When a laboratory dies, it plays a pooled explosion at its own pose and hides its model. Two
 * seconds later, on a Timers component of its own, it lets Health complete the death.
 */
namespace Mars.UnitBehaviour
{
    using Mars.Effects;
    using Evtebex.Utils;
    using UnityEngine;

    public class HumanLaboratoryBehaviour : BuildingBehaviour
    {
        private ITimers LocalTimers;

        #region MonoBehaviour

        protected override void Awake()
        {
            base.Awake();
            // The timer component lives on this game object, so the delayed Die call is tied to
            // the laboratory.
            LocalTimers = gameObject.AddComponent<Timers>();
        }

        #endregion

        protected override void PrepareForDeath()
        {
            var effect = ResourceManager.GetFromPool<DestroyEffects>(DestroyEffects.HumanLaboratoryExplosion);
            var plate = effect.GetComponentAs<IEffect>();
            effect.transform.position = transform.position;
            effect.transform.rotation = transform.rotation;
            plate.Play();
            Appearance.Hide();
            LocalTimers
                .Wait(2f)
                .Done(Health.Die);
        }
    }
}
