/*
 * Pooled blood effect. Each time it is enabled it emits for one second and detaches from its
 * parent, then deactivates itself once the particles already emitted have lived out their
 * lifetime.
 */
using System.Collections;
using UnityEngine;

namespace Earth
{
    public class EffectBlood : MonoBehaviour
    {
        private const float LifeTime = 1f;
        private ParticleSystem ParticleSystem;

        public EffectBlood()
        {
        }

        private void Awake()
        {
            ParticleSystem = GetComponent<ParticleSystem>();
        }

        void OnEnable()
        {
            particleSystem.enableEmission = true;
            StartCoroutine(Finish());
        }

        private IEnumerator Finish()
        {
            yield return new WaitForSeconds(LifeTime);
            particleSystem.enableEmission = false;
            transform.parent = null;
            // Waiting one particle lifetime lets the last emitted particles finish before the
            // object is hidden.
            yield return new WaitForSeconds(ParticleSystem.startLifetime);
            gameObject.SetActive(false);
        }
    }
}
