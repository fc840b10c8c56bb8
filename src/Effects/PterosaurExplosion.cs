/*
 * Breaks a model into physics fragments: 0.1 seconds after Play it resets each fragment, throws it
 * outward with random spin, starts its own particle system and registered effects, and deactivates
 * the object 2 seconds later, 2.1 seconds after Play in all. Fragments and effects join through
 * the collection interfaces from their own Awake.
 */
namespace Mars.Effects
{
    using Evtebex.Async;
    using Evtebex.Collections;
    using Evtebex.Utils;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class PterosaurExplosion : MonoBehaviour, IEffect, IEffectCollection, IExplosionFragmentCollection
    {
        private const float Radius = 1f;
        private const float Power = 600f;        
        private const float LifeTime = 2f;

        private Action Disable;
        private ITimers Timers;
        private ParticleSystem ParticleSystem;
        private IList<IEffect> Effects = new ZeroList<IEffect>();
        private IList<IExplosionFragment> Fragments = new ZeroList<IExplosionFragment>();

        private void Awake()
        {
            this.Timers = CompositionRoot.GetTimers();
            this.Disable = () => { this.gameObject.SetActive(false); };
            this.ParticleSystem = this.GetComponent<ParticleSystem>();
        }

        public void Add(IEffect effect)
        {
            this.Effects.Add(effect);
        }

        public void Add(IExplosionFragment fragment)
        {
            this.Fragments.Add(fragment);
        }

        public void Play()
        {
            // Everything, including scheduling the shutdown, happens inside this callback, so
            // nothing moves or plays during the first 0.1 s.
            Timers.Wait(.1f).Done(() =>
                {
                    this.ApplyForce();
                    this.ParticleSystem.Play();      
                    foreach (IEffect effect in this.Effects)
                    {
                        effect.Play();
                    }

                    this.Timers.Wait(LifeTime).Done(this.Disable);
                });            
        }

        private void ApplyForce()
        {
            Debug.Log("Explosion Play");
            foreach (IExplosionFragment fragment in this.Fragments)
            {
                fragment.Reset();
                fragment.RigidBody.isKinematic = false;
                // Velocities left from a previous explosion are cleared after Reset, so each run
                // starts from rest.
                fragment.RigidBody.velocity = Vector3.zero;
                fragment.RigidBody.angularVelocity = Vector3.zero;
                // Three independent draws in 200–700, one per local torque axis, so their order in
                // the call does not matter.
                float aRandomTorque = UnityEngine.Random.Range(200f, 700f);
                float bRandomTorque = UnityEngine.Random.Range(200f, 700f);
                float cRandomTorque = UnityEngine.Random.Range(200f, 700f);
                // Force 600 from this object's position; fragments beyond Radius 1 receive none.
                fragment.RigidBody.AddExplosionForce(Power, transform.position, Radius);
                fragment.RigidBody.AddRelativeTorque(aRandomTorque, cRandomTorque, bRandomTorque);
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
