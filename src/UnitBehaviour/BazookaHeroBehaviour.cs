/*
 * A bazooka variant whose death stops the unit, turns off physics and plays the death animation,
 * but skips base.PrepareForDeath and never calls Health.Die; Awake also adds a Timers component.
 */
using Mars.GameProperties;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UnitBehaviour
{
    public class BazookaHeroBehaviour : BazookaBehaviour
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
            Animator.Die();
        }
    }
}
