/*
 * When a helicopter dies, it enters the shared human-unit StateDead and stops moving, attacking
 * and showing markers. Its rigidbody becomes kinematic with collisions off, and a pooled
 * helicopter explosion plays at its pose. The model is hidden, and Health.Die runs two seconds
 * later through the composition root's timers. Starting the mission also starts the idle sound.
 */
namespace Mars.UnitBehaviour
{
    using System;
    using Mars.Effects;
    using Mars.Mission;
    using Evtebex.Utils;
    using UnityEngine;

    public class HelicopterBehaviour : HumanUnitBehaviour
    {
        private ITimers Timers;

        private Action DieAction;

        #region MonoBehaviour run

        protected override void Awake()
        {
            base.Awake();
            Timers = CompositionRoot.GetTimers();
            // The lambda is built once in Awake and reused as the delayed death callback.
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
            var effect = ResourceManager.GetFromPool<DestroyEffects>(DestroyEffects.HelicopterExplosion);
            effect.transform.position = transform.position;
            effect.transform.rotation = transform.rotation;
            var helicopter = effect.GetComponentAs<HelicopterExplosion>();
            helicopter.Play();
            Appearance.Hide();
            Timers
                .Wait(2f)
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
