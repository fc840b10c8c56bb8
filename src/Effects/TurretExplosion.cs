/*
 * Base for turret explosions. Subclasses choose the sound prefab and may change the protected
 * tuning fields in their constructor, which runs before Awake builds the dissolves and sound from
 * them. Play plays the sound, resets fragments to their start pose, starts burn and fade dissolves
 * on per-instance materials and the registered child effects, releases and pushes fragments after
 * FragmentMovingDelay, and at LifeTime unregisters the sound and deactivates the object.
 */
namespace Mars.Effects
{
    using Evtebex.Async;
    using Evtebex.Collections;
    using Evtebex.Utils;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class TurretExplosion : MonoBehaviour, IEffect, IEffectCollection,
        IExplosionFragmentCollection, IFadeMateralCollection, IBurnMaterialCollection
    {
        protected abstract Sounds ExplosionSound { get; }

        protected float Radius = 2.5f;
        protected float Power = 400f;
        protected float LifeTime = 4f;
        protected float BurnDelay = 0.1f;
        protected float FadeDelay = 2.8f;
        protected float DisolveDuration = 1.2f;
        protected float FragmentMovingDelay = 0.2f;
        /// <summary>
        /// Delay returned by WaitRestorePlaceholderDelay; Play does not use it.
        /// </summary>
        protected float RestorePlaceholderDelay = 1f;

        public Material BurnMaterial;
        public Material FadeMaterial;

        public Transform ExplosionPoint;

        protected ITimers Timers;
        protected AudioManager AudioManager;
        protected IResourceManager ResourceManager;

        private Action Shutdown = () => { };
        private Action MoveFragments = () => { };
        private IAudioSource AudioSource;
        private Dissolve BurnEffect;
        private Dissolve FadeEffect;
        private Awaker Awaker = new Awaker();
        private IList<IEffect> Effects = new ZeroList<IEffect>();
        private IList<IExplosionFragment> Fragments = new ZeroList<IExplosionFragment>();

        void IBurnMaterialCollection.Add(IMaterialController controller)
        {
            // Initializes first so the controller gets the per-instance burn material, even if a
            // child registers before this component's own Awake.
            this.Awake();
            controller.SetSharedMaterial(this.BurnMaterial);
        }

        void IFadeMateralCollection.Add(IMaterialController controller)
        {
            this.Awake();
            controller.SetSharedMaterial(this.FadeMaterial);
        }

        protected virtual void Awake()
        {
            if (this.Awaker.IsAwaked)
            {
                return;
            }

            this.Timers = CompositionRoot.GetTimers();

            // Fetched before InitSound, which uses both.
            this.AudioManager = CompositionRoot.GetAudioManager();
            this.ResourceManager = CompositionRoot.GetResourceManager();

            // Copies so the dissolve tweens change only this instance's materials.
            this.BurnMaterial = new Material(this.BurnMaterial);
            this.FadeMaterial = new Material(this.FadeMaterial);
            // With the defaults, the burn runs from 0.1 s to 1.3 s after Play and the fade from
            // 2.8 s to 4.0 s, ending as Shutdown fires at 4 s.
            this.BurnEffect = new Dissolve(this.BurnMaterial, this.BurnDelay, this.DisolveDuration);
            this.FadeEffect = new Dissolve(this.FadeMaterial, this.FadeDelay, this.DisolveDuration);

            this.Shutdown = () =>
            {
                this.OnShutdown();
                this.gameObject.SetActive(false);
            };

            this.MoveFragments = () =>
            {
                foreach (IExplosionFragment f in this.Fragments)
                {
                    f.RigidBody.isKinematic = false;
                    // Upwards modifier 1.2, higher than the helicopter's 0.8, so fragments are
                    // lifted more; any outside Radius receive no force.
                    f.RigidBody.AddExplosionForce(this.Power, this.ExplosionPoint.position, this.Radius, 1.2f);
                }
            };

            this.InitSound();
        }

        public void Add(IEffect effect)
        {
            this.Effects.Add(effect);
        }

        public void Add(IExplosionFragment fragment)
        {
            this.Fragments.Add(fragment);
        }

        public virtual void Play()
        {
            this.AudioManager.RegisterSound(this.AudioSource);
            this.AudioSource.Play();
            foreach (IExplosionFragment fragment in this.Fragments)
            {
                fragment.Reset();
            }

            this.BurnEffect.Play();
            this.FadeEffect.Play();
            foreach (IEffect effect in this.Effects)
            {
                effect.Play();
            }

            // Fragments stay kinematic for the first 0.2 s, then are released and pushed.
            this.Timers.Wait(this.FragmentMovingDelay).Done(this.MoveFragments);
            this.Timers.Wait(this.LifeTime).Done(this.Shutdown);
        }

        /// <summary>
        /// Each wait starts when called, not when Play ran; call it right after Play to line up
        /// with the explosion.
        /// </summary>
        public IPromise WaitRestorePlaceholderDelay()
        {
            return this.Timers.Wait(this.RestorePlaceholderDelay);
        }

        public IPromise WaitLifeTime()
        {
            return this.Timers.Wait(this.LifeTime);
        }

        protected virtual void InitSound()
        {
            GameObject go = this.ResourceManager.CreatePrefabInstance(this.ExplosionSound);
            go.transform.SetParent(this.transform, false);
            this.AudioSource = go.GetComponentAs<IAudioSource>();
            this.AudioSource.Volume = this.AudioSource.DefaultVolume * this.AudioManager.SFXVolume;
        }

        protected virtual void OnShutdown()
        {
            this.AudioManager.UnregisterSound(this.AudioSource);
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
