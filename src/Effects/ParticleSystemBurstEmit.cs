/*
 * Emits a fixed burst of BurstPraticles particles after the particle system's own start delay,
 * timed by the shared timers and not by the system's playback. It registers with an
 * IEffectCollection on its game object.
 */
namespace Mars.Effects
{
    using Evtebex.Utils;
    using UnityEngine;

    public class ParticleSystemBurstEmit : MonoBehaviour, IEffect
    {
        public int BurstPraticles = 1;

        private float StartDelay;
        private ITimers Timers;
        private ParticleSystem ParticleSystem;

        private void Awake()
        {
            this.Timers = CompositionRoot.GetTimers();
            this.ParticleSystem = this.GetComponent<ParticleSystem>();
            // Read once in Awake; later changes to startDelay are not seen by Play.
            this.StartDelay = this.ParticleSystem.startDelay;
            IEffectCollection effs = this.gameObject.GetComponentAs<IEffectCollection>();
            if (effs != null)
            {
                effs.Add(this);
            }
        }

        public void Play()
        {
            this.Timers.Wait(this.StartDelay).Done(() => this.ParticleSystem.Emit(this.BurstPraticles));
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
