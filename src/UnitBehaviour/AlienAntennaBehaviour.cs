/*
 * Gives an alien antenna a beam effect while the mission runs and an explosion when it dies.
 * OnMissionRun takes the beam from the pool and keeps it in BeamEffect, which PrepareForDeath
 * later stops. PrepareForDeath therefore relies on OnMissionRun having run first.
 */
using Mars.Effects;
using Evtebex.Utils;

namespace Mars.UnitBehaviour
{
    public class AlienAntennaBehaviour : BuildingBehaviour
    {
        private IEffect BeamEffect;
        /// <summary>
        /// Timers component added to this object in Awake; it delays Health.Die by 2 seconds after
        /// the model is hidden, so the explosion plays over the empty spot.
        /// </summary>
        private ITimers LocalTimers;

        protected override void Awake()
        {
            base.Awake();
            LocalTimers = gameObject.AddComponent<Timers>();
        }

        protected override void OnMissionRun()
        {
            var prefab = ResourceManager.GetFromPool(UnitEffects.AlienRadioTowerBeamEffect);
            BeamEffect = prefab.GetComponentAs<IEffect>();
            prefab.transform.position = transform.position;
            prefab.transform.rotation = transform.rotation;
            BeamEffect.Play();
        }

        protected override void PrepareForDeath()
        {
            var prefab = ResourceManager.GetFromPool(DestroyEffects.AlienAntennaExplosion);
            var effect = prefab.GetComponentAs<IEffect>();
            prefab.transform.position = transform.position;
            prefab.transform.rotation = transform.rotation;
            BeamEffect.Stop();
            effect.Play();
            Appearance.Hide();
            LocalTimers.Wait(2)
                .Done(Health.Die);
        }
    }
}
