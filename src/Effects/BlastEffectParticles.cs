/*
 * Plays all child particle systems for a fixed lifetime that Update counts down. When the
 * countdown ends it detaches the object and either deactivates it for reuse or destroys it, if
 * DestroyWhenComplete was called while it was still running.
 */
using System;
using UnityEngine;

namespace Mars.Effects
{
    [Obsolete]
    public class BlastEffectParticles : MonoBehaviour, IEffect
    {
        public float LifeTime = 3f;

        private float LifeTimeCountdown;
        private ParticleSystem[] ParticleSystemList;
        private bool DestroyWaiting;


        public void Play()
        {
            // Activation is needed because Update, and with it the countdown, runs only on an
            // active object; replaying a running effect just restarts the countdown.
            if (!IsActive)
            {
                gameObject.SetActive(true);
            }
            LifeTimeCountdown = LifeTime;
            foreach (ParticleSystem system in ParticleSystemList)
            {
                // Play(false) starts each system without its children, since
                // GetComponentsInChildren has already listed every nested system.
                system.Play(false);
            }
        }

        /// <summary>
        /// An idle effect is destroyed at once; a running one is only flagged, and Update destroys
        /// it when its countdown ends.
        /// </summary>
        public void DestroyWhenComplete()
        {
            if (IsActive)
            {
                DestroyWaiting = true;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public bool IsActive
        {
            get { return LifeTimeCountdown > 0; }
        }


        private void Awake()
        {
            ParticleSystemList = GetComponentsInChildren<ParticleSystem>();
        }

        private void Update()
        {
            // A zero or negative countdown means idle, so the end-of-life branch runs once per
            // Play.
            if (LifeTimeCountdown > 0)
            {
                LifeTimeCountdown -= Time.deltaTime;
                if (LifeTimeCountdown <= 0)
                {
                    transform.parent = null;
                    if (DestroyWaiting)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
