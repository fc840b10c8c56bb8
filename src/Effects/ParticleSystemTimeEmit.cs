/*
 * Turns a ParticleSystem's emission on for EmissionTime seconds after Play. Update counts down and
 * clears the Emit flag, LateUpdate copies the flag to the system, and OnDisable resets both so the
 * next activation starts idle.
 */
namespace Mars.Effects
{
    using Evtebex.Utils;
    using UnityEngine;

    public class ParticleSystemTimeEmit : MonoBehaviour, IEffect
    {
        public float EmissionTime = 0.5f;

        private bool Emit;
        private ParticleSystem ParticleSystem;
        private float EmissionTimeCountdown;
        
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

        private void Update()
        {
            // The countdown can pass below zero: with 0.5 s and 0.2 s frames it goes 0.3, 0.1,
            // then -0.1, where Emit turns off.
            if (this.EmissionTimeCountdown > 0f)
            {
                this.EmissionTimeCountdown -= Time.deltaTime;
                if(this.EmissionTimeCountdown <= 0)
                {
                    this.Emit = false;
                }
            }
        }

        private void LateUpdate()
        {
            this.ParticleSystem.enableEmission = this.Emit;
        }

        private void OnDisable()
        {
            this.Emit = false;
            this.EmissionTimeCountdown = 0f;
            this.ParticleSystem.enableEmission = false;
        }

        public void Play()
        {
            this.Emit = true;
            // Calling Play again while emitting restarts the full countdown.
            this.EmissionTimeCountdown = this.EmissionTime;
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
