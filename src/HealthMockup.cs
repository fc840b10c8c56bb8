/*
 * Implements IHealth with fixed answers: IsDead always reads false, and Die, Hit, Restore and
 * ShowHealthBar return without effect.
 */
using System;
using Evtebex.Async;

namespace Mars
{
    /// <summary>
    /// Health of a unit that has none: hits change nothing, it never dies and never reports.
    /// </summary>
    public class HealthMockup : IHealth
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check; no member
        /// here raises any.
        /// </summary>
        public event Action Dying = () => { };
        public event Action<float> DamageRecieved = (value) => { };
        public event Action<float> HealthChanged = (value) => { };
        public event Action HealthBarRequested = () => { };

        public bool IsDead
        {
            get { return false; }
        }

        public bool Immortal { get; set; }

        public float CurrentHealth { get; set; }

        public float DeferredDamage { get; set; }

        /// <summary>
        /// A fresh Deferred that no code here resolves, so work chained on it waits.
        /// </summary>
        public IPromise<float> WaitForInitialization()
        {
            return new Deferred<float>();
        }

        public void Die()
        {
        }

        public void ShowHealthBar()
        {
        }

        public void Hit(float damage)
        {
        }

        public void Hit(HitInfo info)
        {
        }

        public void Restore()
        {
        }
    }
}
