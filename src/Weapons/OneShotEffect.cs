/*
 * A muzzle effect that passes itself to the IEffectCollection found through GetComponentAs in
 * Awake and emits one particle each time it is played. Stop and Reset do nothing.
 */
using Mars.Effects;
using UnityEngine;
using Evtebex;
using Evtebex.Utils;

namespace Mars.Weapons
{
    public class OneShotEffect : MonoBehaviour, IEffect
    {
        private ParticleSystem ParticleSystem;

        void Awake()
        {
            ParticleSystem = GetComponent<ParticleSystem>();
            var collection = gameObject.GetComponentAs<IEffectCollection>();
            // Without a collection on this object or a parent, the effect stays unregistered.
            if (collection != null)
            {
                collection.Add(this);
            }
        }

        public void Play()
        {
            ParticleSystem.Emit(1);
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
