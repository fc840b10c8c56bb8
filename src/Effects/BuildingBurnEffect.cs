/*
 * Burns away a building. A per-instance copy of the burn material goes to the registered material
 * controller, and on Play a tween drives its _CutOff from 1 to 0 while any added child effects
 * play. Timers then hide the controller after the burn and deactivate this object after the hide
 * delay, calling OnShutdown first. Subclasses adjust the timings and hook sound setup and
 * shutdown.
 */
using Evtebex.Collections;
using Evtebex.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DaikonForge.Tween;
using System;

namespace Mars.Effects
{
    public class BuildingBurnEffect : MonoBehaviour, IBurnMaterialCollection, IEffect, IEffectCollection
    {
        public Material BurnMaterial;
        private IList<IEffect> Effects = new ZeroList<IEffect>(); 
        protected float Delay;
        protected float BurnDuration = 1f;
        protected float HideDelay = 2f;
        private Awaker Awaker;
        private ITimers Timers;

        private IMaterialController MaterialController;

        /// <summary>
        /// Registration may come before this component's own Awake, so Awake is run here first to
        /// make BurnMaterial the per-instance copy before it is handed over. Each call replaces the
        /// stored controller.
        /// </summary>
        void IBurnMaterialCollection.Add(IMaterialController controller)
        {
            Awake();
            MaterialController = controller;

            MaterialController.SetSharedMaterial(BurnMaterial);
        }

        private Action Shutdown = () => { };
        private void Awake()
        {
            if (Awaker.IsAwaked)
                return;

            Timers = CompositionRoot.GetTimers();

            // Copying means the _CutOff changes affect only this building, not every user of the
            // shared asset.
            BurnMaterial = new Material(BurnMaterial);

            // Set up here so the lambda captures this instance; before Awake, Shutdown does
            // nothing.
            Shutdown = () =>
            {
                OnShutdown();
                gameObject.SetActive(false);
            };

            InitSound();
        }

        public void Add(IEffect effect)
        {
            Effects.Add(effect);
        }

        public virtual void Play()
        {
            // Requires a controller to have registered through IBurnMaterialCollection.Add first.
            MaterialController.SetActive(true);

            // Delay holds off the start, and EaseOutCirc makes the cut-off drop quickly at first
            // and slowly near zero.
            Tween<float> tween = Tween<float>.Obtain()
                .SetAutoCleanup(true)
                .SetDelay(Delay)
                .SetStartValue(1f)
                .SetEndValue(0)
                .SetDuration(BurnDuration)
                .OnExecute(current=>
                {
                    BurnMaterial.SetFloat("_CutOff", current);
                })
                .SetEasing(TweenEasingFunctions.EaseOutCirc)
                .Play();

            foreach (var effect in Effects)
            {
                effect.Play();
            }

            // With the default values, the controller is hidden after 1 second and the whole
            // object after 2 seconds.
            Timers.Wait(BurnDuration).Done(() => { MaterialController.SetActive(false); });

            Timers.Wait(HideDelay).Done(Shutdown);
        }

        protected virtual void OnShutdown()
        {

        }

        protected virtual void InitSound()
        {

        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
