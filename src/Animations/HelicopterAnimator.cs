/*
 * Plays a helicopter unit's clips in response to IAnimator calls and fills idle time with random
 * boring clips. The extension turns a Helicopter value into its clip name through the shared enum
 * cache, and every cross-fade goes by that name. Awake loads one clip per Helicopter value and
 * arms BoringTimer, then Start calls Idle, which arms it again. OnBoring acts only while Current
 * is Idle and re-arms itself, so the idle variations repeat until another state replaces Idle.
 * Shot, Die and the leg, target and mode calls do nothing.
 */
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.Animations
{
    public static class HelicopterExtension
    {
        public static string GetName(this Helicopter animation)
        {
            IEnumCache cache = CompositionRoot.GetEnumCache();
            return cache.GetName(animation);
        }
    }

    public class HelicopterAnimator : MonoBehaviour, IAnimator
    {
        private const float MinBoringTime = 3.0f;
        private const float MaxBoringTime = 10.0f;
        private Helicopter Current;
        private Animation Animation;
        private UpdateTimer OnCompleteTimer;
        private UpdateTimer BoringTimer;
        private IResourceManager ResourceManager;

        private Helicopter[] BoringArray = new Helicopter[]
        {
            Helicopter.IdleBoring01, Helicopter.IdleBoring02, Helicopter.IdleBoring03
        };

        private void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
            Animation = GetComponent<Animation>();
            OnCompleteTimer = new UpdateTimer(gameObject);
            BoringTimer = new UpdateTimer(gameObject);
            
            // A float Random.Range includes both ends, so the first variation comes 3 to 10
            // seconds after Awake.
            float time = UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);

            Type type = typeof(Helicopter);
            foreach (var known in Enum.GetValues(type))
            {
                AnimationClip clip = ResourceManager.LoadAnimationClip<Helicopter>((Helicopter)known);
                Animation.AddClip(clip, clip.name);
            }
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
            Current = Helicopter.Run;
            CrossFade(Current);
        }

        public void Shot()
        {
            //do nothing
        }

        public void StartAttack()
        {
            Current = Helicopter.AttackStart;
            // AttackStart plays now and AttackFire is queued to start once the others finish.
            // Current stays AttackStart, so OnCompleteOnce times only the start clip.
            Animation.CrossFadeQueued(Helicopter.AttackStart.GetName(), 0.3f, QueueMode.PlayNow);        
            Animation.CrossFadeQueued(Helicopter.AttackFire.GetName(), 0.3f, QueueMode.CompleteOthers);      
        }

        public void StopAttack()
        {
            Current = Helicopter.AttackFinish;
            CrossFade(Current);
        }

        public void Idle()
        {
            Current = Helicopter.Idle;
            CrossFade(Current);

            float time = UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);
        }

        public void Die()
        {

        }


        public void SwitchTargetType(LocationArea type)
        {

        }

        public void SwitchMode(UnitModes mode)
        {

        }

        private void Start()
        {
            Idle();
        }

        private void Update()
        {

        }

        private void CrossFade(Helicopter type)
        {
            Current = type;
            string name = type.GetName();
            Animation.CrossFade(name);
        }

        private void OnBoring()
        {
            if (Current != Helicopter.Idle)
                return;

            // Integer Random.Range excludes its upper bound, so index 0, 1 or 2 picks one of the
            // three variations.
            int index = UnityEngine.Random.Range(0, BoringArray.Length);
            Helicopter type = BoringArray[index];
            string name = type.GetName();
            AnimationClip clip = Animation.GetClip(name);
            string idle = Helicopter.Idle.GetName();
            // The variation starts at once and Idle is queued behind it, so the unit returns to
            // its idle loop when the variation ends.
            Animation.CrossFadeQueued(name, 0.3f, QueueMode.PlayNow);
            Animation.CrossFadeQueued(idle, 0.3f, QueueMode.CompleteOthers);

            // The next check waits out this clip and then a random pause, so a 2 s clip and a 5 s
            // draw give 7 s.
            float time = clip.length + UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);
        }

        public void LegsRun()
        {
            // Helicopter has no legs
        }

        public void LegsIdle()
        {
            // Helicopter has no legs
        }
    }
}
