/*
 * Plays the explosion of a breakable helicopter model: fragments are reset, burn and fade
 * dissolves run on per-instance materials, registered child effects play, rigidbodies are pushed
 * apart, and after LifeTime the sound is unregistered and the object deactivated. Children
 * register through the collection interfaces from their own Awake, and material controllers
 * receive the burn or fade material at that moment. Awake is guarded by Awaker and also called
 * from the material Add methods, so the copied materials exist even when a child registers before
 * this component's own Awake.
 */
namespace Mars.Effects
{
    using Evtebex.Async;
    using Evtebex.Collections;
    using Evtebex.Utils;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class HelicopterExplosion : MonoBehaviour, IEffect, IEffectCollection,
        IExplosionFragmentCollection, IFadeMateralCollection, IBurnMaterialCollection
    {
        private float Radius = 2.5f;
        private float Power = 400f;
        private float LifeTime = 4f;
        private float BurnDelay = 0.07f;
        private float FadeDelay = 2.2f;
        private float DisolveDuration = 1.2f;
        private float FragmentMovingDelay;

        public Material BurnMaterial;
        public Material FadeMaterial;

        public Transform ExplosionPoint;

        private ITimers Timers;

        private Action Shutdown = () => { };
        private Action MoveFragments = () => { };

        private Dissolve BurnEffect;
        private Dissolve FadeEffect;
        private IList<IEffect> Effects = new ZeroList<IEffect>();
        private IList<IExplosionFragment> Fragments = new ZeroList<IExplosionFragment>();

        void IBurnMaterialCollection.Add(IMaterialController controller)
        {
            // Initializes first, so the controller receives the copied burn material and not the
            // assigned asset.
            this.Awake();
            controller.SetSharedMaterial(this.BurnMaterial);
        }

        void IFadeMateralCollection.Add(IMaterialController controller)
        {
            this.Awake();
            controller.SetSharedMaterial(this.FadeMaterial);
        }

        private IAudioSource ExplosionSound;
        private AudioManager AudioManager;
        private IResourceManager ResourceManager; 
        private Awaker Awaker = new Awaker();

        protected virtual void Awake()
        {
            if (this.Awaker.IsAwaked)
            {
                return;
            }

            this.Timers = CompositionRoot.GetTimers();
            
            // Copies the assigned materials so the dissolve tweens change only this instance, not
            // every object that shares the asset.
            this.BurnMaterial = new Material(this.BurnMaterial);
            this.FadeMaterial = new Material(this.FadeMaterial);            
            // Timeline from Play: the burn dissolves from 0.07 s to 1.27 s, the fade from 2.2 s to
            // 3.4 s, and shutdown follows at 4 s.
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
                        // Upwards modifier 0.8 gives the fragments an upward component; any
                        // fragment outside Radius 2.5 of ExplosionPoint gets no force.
                        f.RigidBody.AddExplosionForce(this.Power, this.ExplosionPoint.position, this.Radius, 0.8f);
                    }
                };

            // Created last; Play and OnShutdown use the audio manager and sound that InitSound
            // assigns.
            this.InitSound();
        }

        protected virtual void InitSound()
        {
            this.AudioManager = CompositionRoot.GetAudioManager();
            this.ResourceManager = CompositionRoot.GetResourceManager();

            GameObject go = this.ResourceManager.CreatePrefabInstance(Sounds.BigExplosion01);
            go.transform.SetParent(this.transform, false);
            this.ExplosionSound = go.GetComponentAs<IAudioSource>();
            this.ExplosionSound.Volume = this.ExplosionSound.DefaultVolume * this.AudioManager.SFXVolume;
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
            // Resetting first puts fragments back at their start pose and kinematic, so a replayed
            // explosion starts from the assembled model.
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

            // Fragments stay kinematic until this timer releases them and applies the force.
            this.Timers.Wait(this.FragmentMovingDelay).Done(this.MoveFragments);

            this.Timers.Wait(this.LifeTime).Done(this.Shutdown);

            this.AudioManager.RegisterSound(this.ExplosionSound);
            this.ExplosionSound.Play();
        }

        protected virtual void OnShutdown()
        {
            this.AudioManager.UnregisterSound(this.ExplosionSound);
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
