/*
 * Declares a health component with dying, damage, health-change and health-bar events, a promise
 * yielding a float once initialized, immortal and deferred-damage values, and hit, die and restore
 * calls.
 */
using System;
using Evtebex.Async;

namespace Mars
{
    public interface IHealth
    {
        event Action Dying;

        event Action<float> DamageRecieved;

        event Action<float> HealthChanged;

        event Action HealthBarRequested;

        IPromise<float> WaitForInitialization();

        bool IsDead { get; }

        bool Immortal { get; set; }

        float CurrentHealth { get; set; }

        float DeferredDamage { get; set; }

        void Die();

		void ShowHealthBar();

        void Hit(float damage);

        /// <summary>
        /// Overloads Hit with a HitInfo form beside the plain float damage form.
        /// </summary>
        void Hit(HitInfo info);

        void Restore();
    }
}
