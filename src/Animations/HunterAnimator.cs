/*
 * Plays a hunter unit's clips for the IAnimator calls, with a separate legs clip layered over
 * attacks. Awake loads one clip per Hunter value, scales Run to the unit's move speed, puts
 * AttackRunLegs on layer 2 and registers with UnitComponents. Plain cross-fades replace clips only
 * on their own layer, so LegsRun can overlay the legs while an attack clip keeps playing.
 * StopAttack, Die and LegsIdle go through CrossFadeAllLayers, which stops every layer and so
 * clears the legs overlay.
 */
using Mars.GameProperties;
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.Animations
{
    public static class HunterExtension
    {
        public static string GetName(this Hunter animation)
        {
            IEnumCache cache = CompositionRoot.GetEnumCache();
            return cache.GetName(animation);
        }
    }

    public class HunterAnimator : MonoBehaviour, IAnimator
    {
        private const float SpeedOfRunAnimation = 4.5f;

        private MoveSpeed MaxSpeed;
        private Animation Animation;
        private Hunter Current;
        private UpdateTimer OnCompleteTimer;
        private IResourceManager ResourceManager;

        private void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
            Animation = GetComponent<Animation>();
            OnCompleteTimer = new UpdateTimer(gameObject);

            Type type = typeof(Hunter);
            foreach (var known in Enum.GetValues(type))
            {
                AnimationClip clip = ResourceManager.LoadAnimationClip<Hunter>((Hunter)known);
                Animation.AddClip(clip, clip.name);
            }

            MaxSpeed = UnitProperties.Get<MoveSpeed>(this);
            // Move speed divided by 4.5 sets the playback rate, so a MaxSpeed of 9 plays Run at
            // 2.0.
            Animation[((Hunter)Hunter.Run).GetName()].speed = ((float)MaxSpeed) / SpeedOfRunAnimation;
            Animation[((Hunter)Hunter.AttackRunLegs).GetName()].layer = 2;
            UnitComponents.Set(this);
        }

        public void OnCompleteOnce(Action callback)
        {
            string name = Current.GetName();
            AnimationClip clip = Animation.GetClip(name);
            OnCompleteTimer.SetOnce(clip.length, callback);
        }

        public void Run()
        {
            CrossFade(Hunter.Run);
        }

        public void Shot()
        {
            Current = Hunter.AttackFire;
            string name = Current.GetName();
            // Stopping rewinds AttackFire so every Shot restarts it, and the zero fade switches to
            // it at once.
            Animation.Stop(name);
            Animation.CrossFade(name, 0.0f);
            
        }

        public void StartAttack()
        {
            Current = Hunter.AttackStart;
            CrossFade(Current); 
        }

        public void StopAttack()
        {
            Current = Hunter.AttackStop;
            CrossFadeAllLayers(Current);
        }

        public void Idle()
        {
            CrossFade(Hunter.Idle);
        }

        public void Die()
        {
            CrossFadeAllLayers(Hunter.Death);
        }

        public void SwitchTargetType(LocationArea type)
        {

        }

        public void SwitchMode(UnitModes mode)
        {

        }

        private void Update()
        {

        }

        private void CrossFade(Hunter type)
        {
            Current = type;
            string name = type.GetName();
            Animation.CrossFade(name);      
        }

        private void CrossFadeAllLayers(Hunter type)
        {            
            // The fade length is half the outgoing clip's length, so it is read before Current
            // changes; leaving a 1.2 s clip fades over 0.6 s.
            float time = Animation.GetClip(Current.GetName()).length * 0.5f;
            Current = type;
            string name = type.GetName();
            // PlayMode.StopAll stops clips on all layers, including the layer-2 legs clip.
            Animation.CrossFade(name, time, PlayMode.StopAll); 
        }

        public void LegsRun()
        {
            Hunter type = Hunter.AttackRunLegs;
            CrossFade(type); 
        }

        public void LegsIdle()
        {
            Hunter type = Hunter.AttackFire;
            CrossFadeAllLayers(type);
        }
    }
}
