/*
 * A hero helicopter dies the same way as a plain helicopter, but with its own explosion effect. It
 * enters StateDead, stops moving, animating, attacking and showing markers, and turns its
 * rigidbody kinematic with no collisions. Health.Die is queued on the composition root's timers
 * with a zero delay, and the model is not hidden. Starting the mission starts the idle sound.
 */
namespace Mars.UnitBehaviour
{
    using System;
    using Mars.Effects;
    using Mars.Mission;
    using Evtebex.Utils;
    using UnityEngine;

    public class HelicopterHeroBehaviour : HumanUnitBehaviour
    {
        private ITimers Timers;

        private Action DieAction;

        #region MonoBehaviour run

        protected override void Awake()
        {
            base.Awake();
            Timers = CompositionRoot.GetTimers();
            DieAction = () => Health.Die();
        }

        protected override void PrepareForDeath()
        {
            State = StateDead;
            Mover.Stop();
            Animator.Die();
            Attacker.StopAttack();
            Unit.HideMarkers();
            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
            var effect = ResourceManager.GetFromPool<DestroyEffects>(DestroyEffects.HelicopterHeroExplosion);
            effect.transform.position = transform.position;
            effect.transform.rotation = transform.rotation;
            var helicopter = effect.GetComponentAs<HelicopterExplosion>();
            helicopter.Play();
            // With no delay, Die is still routed through the timers rather than called directly.
            Timers
                .Wait(0f)
                .Done(DieAction);
        }

        protected override void OnMissionRun()
        {
            base.OnMissionRun();
            Sound.Idle();
        }

        #endregion
    }
}
