/*
 * On death, plays a pooled explosion at the factory's position and rotation and hides the model at
 * once. Health.Die follows two seconds later, through a Timers component the building adds to
 * itself in Awake.
 */
using Mars.Effects;
using Evtebex.Utils;

namespace Mars.UnitBehaviour
{
    public class AlienFactoryBehaviour : BuildingBehaviour
    {
        private ITimers LocalTimers;

        protected override void Awake()
        {
            base.Awake();
            LocalTimers = gameObject.AddComponent<Timers>();
        }

        protected override void PrepareForDeath()
        {
            var prefab = ResourceManager.GetFromPool(DestroyEffects.AlienFactoryExplosion);
            var effect = prefab.GetComponentAs<IEffect>();
            prefab.transform.position = transform.position;
            prefab.transform.rotation = transform.rotation;
            effect.Play();
            Appearance.Hide();
            LocalTimers.Wait(2)
                .Done(Health.Die);
        }
    }
}
