/*
 * Groups IEffect instances into a single effect: Play, Reset and Stop are forwarded to each added
 * effect in the order it was added. Particle components on the same game object add themselves to
 * it from their Awake.
 */
namespace Mars.Effects
{
    using Evtebex.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class EffectCollection : MonoBehaviour, IEffect, IEffectCollection
    {
        private IList<IEffect> List = new ZeroList<IEffect>();

        public void Add(IEffect effect)
        {
            this.List.Add(effect);
        }

        public void Play()
        {
            foreach (IEffect effect in this.List)
            {
                effect.Play();
            }
        }

        public void Reset()
        {
            foreach (IEffect effect in this.List)
            {
                effect.Reset();
            }
        }

        public void Stop()
        {
            foreach (IEffect effect in this.List)
            {
                effect.Stop();
            }
        }
    }
}
