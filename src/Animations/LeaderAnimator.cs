/*
 * Plays a leader unit's clips for the IAnimator calls and adds random idle variations. Awake loads
 * one clip per Leader value, arms BoringTimer, scales Run to the move speed and registers with
 * UnitComponents. Both Shot and StartAttack play Buff, Idle re-arms the boring timer, and OnBoring
 * acts only while Current is Idle. SwitchTargetType stores the area in TargetType, while
 * StopAttack, Die and the leg and mode calls do nothing.
 */
using Mars.GameProperties;
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.Animations
{
    public static class LeaderExtension
    {
        public static string GetName(this Leader animation)
        {
            IEnumCache cache = CompositionRoot.GetEnumCache();
            return cache.GetName(animation);
        }
    }

    public class LeaderAnimator : MonoBehaviour, IAnimator
    {
        private const float SpeedOfRunAnimation = 4.0f;
        private const float MinBoringTime = 3.0f;
        private const float MaxBoringTime = 10.0f;

        private MoveSpeed MaxSpeed;
        private Leader Current;
        private Animation Animation;
        private UpdateTimer OnCompleteTimer;
        private UpdateTimer BoringTimer;
        private IResourceManager ResourceManager;
        private LocationArea TargetType = LocationArea.Ground;

        private Leader[] BoringArray = new Leader[]
        {
            Leader.Boring01, Leader.Boring02
        };

        private void Awake()
        {  
            ResourceManager = CompositionRoot.GetResourceManager();
            Animation = GetComponent<Animation>();
            OnCompleteTimer = new UpdateTimer(gameObject);
            BoringTimer = new UpdateTimer(gameObject);

            float time = UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);
            
            Type type = typeof(Leader);
            foreach (var known in Enum.GetValues(type))
            {
                AnimationClip clip = ResourceManager.LoadAnimationClip<Leader>((Leader)known);
                Animation.AddClip(clip, clip.name);
            }

            MaxSpeed = UnitProperties.Get<MoveSpeed>(this);
            // Playback rate is move speed divided by 4.0, so a MaxSpeed of 2 plays Run at half
            // speed.
            Animation[((Leader)Leader.Run).GetName()].speed = ((float)MaxSpeed) / SpeedOfRunAnimation;
            UnitComponents.Set(this);
        }

        private void Update()
        {

        }

        public void OnCompleteOnce(Action callback)
        {
            // Times the callback by the clip that Current names; after Shot or StartAttack that is
            // Buff's length, counted from this call.
            string name = Current.GetName();
            AnimationClip clip = Animation.GetClip(name);
            OnCompleteTimer.SetOnce(clip.length, callback);
        }

        public void Run()
        {
            CrossFade(Leader.Run);
        }

        public void Shot()
        {
            Current = Leader.Buff;
            string name = Current.GetName();
            // A zero fade length switches to Buff at once instead of blending.
            Animation.CrossFade(name, 0.0f); 
        }

        public void StartAttack()
        {
            Current = Leader.Buff;
            CrossFade(Current);
        }

        public void StopAttack()
        {

        }

        public void Idle()
        {
            CrossFade(Leader.Idle);

            float time = UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);
        }

        public void Die()
        {

        }

        public void SwitchTargetType(LocationArea type)
        {
            TargetType = type;
        }

        public void SwitchMode(UnitModes mode)
        {

        }

        private void CrossFade(Leader type)
        {
            Current = type;
            string name = type.GetName();
            Animation.CrossFade(name);
        }

        private void OnBoring()
        {
            if (Current != Leader.Idle)
                return;

            // Integer Random.Range excludes its upper bound, so index 0 or 1 picks one of the two
            // variations.
            int index = UnityEngine.Random.Range(0, BoringArray.Length);
            Leader type = BoringArray[index];
            string name = type.GetName();
            AnimationClip clip = Animation.GetClip(name);
            string idle = Leader.Idle.GetName();
            Animation.CrossFadeQueued(name, 0.3f, QueueMode.PlayNow);
            // Idle waits until the variation completes and then fades in over a time equal to the
            // variation's own length.
            Animation.CrossFadeQueued(idle, clip.length, QueueMode.CompleteOthers);

            // This delay counts from now, not from the end of the variation, so a short draw can
            // run the next check while the variation still plays; Current is still Idle then, so
            // the check passes.
            float time = UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);
        }

        public void LegsRun()
        {
            // Leader has no legs
        }

        public void LegsIdle()
        {
            // Leader has no legs
        }
    }
}
