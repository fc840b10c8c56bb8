/*
 * Turns a ParticleSystem's emission on when played and keeps it on until the game object is
 * disabled. Emission follows the Emit flag, applied every LateUpdate, and the component registers
 * with an IEffectCollection on its game object.
 */
namespace Mars.Effects
{
    using Evtebex.Utils;
    using UnityEngine;

    public class ParticleSystemEmit : MonoBehaviour, IEffect
    {
        private bool Emit;
        private ParticleSystem ParticleSystem;

        private void Awake()
        {
            this.ParticleSystem = this.GetComponent<ParticleSystem>();
            IEffectCollection effs = this.gameObject.GetComponentAs<IEffectCollection>();
            if (effs != null)
            {
                effs.Add(this);
            }

            this.ParticleSystem.enableEmission = false;
        }

        private void LateUpdate()
        {
            // Reapplied every frame, so emission matches Emit even if something else toggles it in
            // between.
            this.ParticleSystem.enableEmission = this.Emit;
        }

        private void OnDisable()
        {
            this.Emit = false;
            this.ParticleSystem.enableEmission = false;
        }

        public void Play()
        {
            this.Emit = true;
            this.ParticleSystem.Play();
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
