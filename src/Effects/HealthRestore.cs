/*
 * Plays its registered effects, invokes RestoreAction one second later, and deactivates its game
 * object after 3.5 seconds. Child effects add themselves through IEffectCollection.
 */
namespace Mars.Effects
{
    using Evtebex.Collections;
    using Evtebex.Utils;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class HealthRestore : MonoBehaviour, IEffect, IEffectCollection
    {
        public Action RestoreAction;
        private ITimers Timers;

        /// <summary>
        /// Empty lambdas keep these delegates non-null until Awake replaces them with the real
        /// actions.
        /// </summary>
        private Action DisableGameObject = () => { };
        private Action StartRestoreAction = () => { };
        private Action NOOP = () => { };        
        private IList<IEffect> Effects = new ZeroList<IEffect>();

        private void Awake()
        {
            this.Timers = CompositionRoot.GetTimers();
            this.DisableGameObject = () => { this.gameObject.SetActive(false); };
            this.StartRestoreAction = () =>
                    {
                        this.RestoreAction.Invoke();
                        // Replaced by a no-op after one call, so RestoreAction must be assigned
                        // again before each Play or the next restore does nothing.
                        this.RestoreAction = this.NOOP;
                    };
        }

        public void Add(IEffect effect)
        {
            this.Effects.Add(effect);
        }

        public void Play()
        {
            foreach (IEffect e in this.Effects)
            {
                e.Play();
            }

            this.Timers.Wait(1f).Done(this.StartRestoreAction);

            this.Timers.Wait(3.5f).Done(this.DisableGameObject);
        }

        public void Stop()
        {
        }

        public void Reset()
        {
        }
    }
}
