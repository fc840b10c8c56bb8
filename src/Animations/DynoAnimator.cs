/*
 * Drives a unit's Animation component from the IAnimator calls, with one clip for each Dyno value.
 * Awake loads every clip through the resource manager, scales the Run clip to the unit's move
 * speed and registers the component with UnitComponents. The public calls then cross-fade by name
 * and record the playing value in Current, which OnCompleteOnce reads to time its callback. The
 * leg, target and mode calls do nothing here.
 */
using Mars.GameProperties;
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.Animations
{
    public class DynoAnimator : MonoBehaviour, IAnimator
    {
        private const float SpeedOfRunAnimation = 1.7f;

        private MoveSpeed MaxSpeed;
        private Dyno Current;
        private Animation Animation;
        private UpdateTimer OnCompleteTimer;
        private IResourceManager ResourceManager;

        private void Awake()
        {
            Animation = GetComponent<Animation>();

            ResourceManager = CompositionRoot.GetResourceManager();
            OnCompleteTimer = new UpdateTimer(gameObject);

            Type type = typeof(Dyno);
            // Each clip is added under its own clip.name, but later lookups use GetName, so the
            // two names must agree or the indexers below find no state.
            foreach (var known in Enum.GetValues(type))
            {
                AnimationClip clip = ResourceManager.LoadAnimationClip<Dyno>((Dyno)known);
                Animation.AddClip(clip, clip.name);
            }

            MaxSpeed = UnitProperties.Get<MoveSpeed>(this);
            // Playback speed is move speed divided by 1.7, so a MaxSpeed of 3.4 plays Run at 2.0,
            // twice its authored rate.
            Animation[((Dyno)Dyno.Run).GetName()].speed = ((float)MaxSpeed) / SpeedOfRunAnimation;
            UnitComponents.Set(this);
        }

        public void OnCompleteOnce(Action callback)
        {
            // Uses the clip that Current last recorded, so the callback fires after that clip's
            // full length counted from this call, not from where the clip now is.
            string name = Current.GetName();
            AnimationClip clip = Animation.GetClip(name);
            OnCompleteTimer.SetOnce(clip.length, callback);
        }

        public void Run()
        {
            CrossFade(Dyno.Run);
        }

        public void Shot()
        {
            Current = Dyno.Attack;
            string name = Current.GetName();
            // Stopping first rewinds the Attack state, so each Shot restarts the clip, and a zero
            // fade length switches to it at once.
            Animation.Stop(name);
            Animation.CrossFade(name, 0.0f);
        }

        public void StartAttack()
        {
            CrossFade(Dyno.Idle);
        }

        public void StopAttack()
        {
            CrossFade(Dyno.Idle);
        }

        public void Idle()
        {
            CrossFade(Dyno.Idle);
        }

        public void Die()
        {
            CrossFade(Dyno.Death);
        }

        public void SwitchTargetType(LocationArea type)
        {

        }

        public void SwitchMode(UnitModes mode)
        {

        }

        private void CrossFade(Dyno type)
        {
            Current = type;
            string name = type.GetName();
            Animation.CrossFade(name);
        }

        public void LegsRun()
        {
            // Dyno is bacterium, has no legs
        }

        public void LegsIdle()
        {
            // Dyno is bacterium, has no legs
        }
    }
}
