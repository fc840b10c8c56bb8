/*
 * A bazooka variant whose death skips base.PrepareForDeath and the death animation: it stops the
 * unit, turns off physics and calls Health.Die at once. Awake adds a Timers component.
 */
using Mars.GameProperties;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class BazookaHeroComaBehaviour : BazookaBehaviour
    {
        private ITimers LocalTimers;

        protected override void Awake()
        {
            base.Awake();

            LocalTimers = gameObject.AddComponent<Timers>();
        }

        protected override void PrepareForDeath()
        {
            State = StateDead;
            Mover.Stop();
            Attacker.StopAttack();
            Sound.Stop();
            Unit.HideMarkers();
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;

            Health.Die();
        }
    }
}
