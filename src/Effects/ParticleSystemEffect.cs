/*
 * Exposes a ParticleSystem as an IEffect and registers it with an IEffectCollection on the same
 * game object, mapping Play, Stop and Reset to play, stop and clear.
 */
namespace Mars.Effects
{
    using Evtebex.Utils;
    using UnityEngine;

    public class ParticleSystemEffect : MonoBehaviour, IEffect
    {
        private ParticleSystem ParticleSystem;

        private void Awake()
        {
            this.ParticleSystem = this.GetComponent<ParticleSystem>();
            IEffectCollection effs = this.gameObject.GetComponentAs<IEffectCollection>();
            if (effs != null)
            {
                effs.Add(this);
            }
        }

        /// <summary>
        /// Stopping and clearing on disable means a reactivated object shows no leftover particles.
        /// </summary>
        private void OnDisable()
        {
            this.ParticleSystem.Stop();
            this.ParticleSystem.Clear();
        }

        public void Play()
        {
            this.ParticleSystem.Play();
        }

        public void Stop()
        {
            this.ParticleSystem.Stop();
        }

        public void Reset()
        {
            this.ParticleSystem.Clear();
        }
    }
}
