/*
 * Plays a marine unit's clips, choosing ground or air variants from the target area flags and
 * random variants for running, dying and idle time. Awake loads one clip per Marine value, arms
 * BoringTimer, puts the two shot clips on layer 2 so they overlay lower-layer clips, and registers
 * with UnitComponents. SwitchTargetType stores the area that Shot, the leg calls and the attack
 * start and stop read. Run and Die pick at random from their arrays, and Idle re-arms the boring
 * timer, whose callback acts only while Current is Idle.
 */
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.Animations
{
    public static class MarineExtension
    {
        public static string GetName(this Marine animation)
        {
            IEnumCache cache = CompositionRoot.GetEnumCache();
            return cache.GetName(animation);
        }
    }

    public class MarineAnimator : MonoBehaviour, IAnimator
    {
        private const float MinBoringTime = 3.0f;
        private const float MaxBoringTime = 10.0f;

        private Marine Current;
        private Animation Animation;
        private UpdateTimer OnCompleteTimer;
        private UpdateTimer BoringTimer;
        private IResourceManager ResourceManager;
        private LocationArea TargetType = LocationArea.Ground;

        private Marine[] RunArray = new Marine[]
        {
            Marine.Run01, Marine.Run02, Marine.Run03
        };

        private Marine[] DeathArray = new Marine[]
        {
            Marine.DeathAside, Marine.DeathBack, Marine.DeathBent, Marine.DeathForward, Marine.DeathStepBack
        };

        /// <summary>
        /// Candidates for OnBoring, each chosen with equal chance.
        /// </summary>
        private Marine[] BoringArray = new Marine[]
        {
            Marine.BoringLook, Marine.BoringLookUp, Marine.BoringShoulders, Marine.BoringTurnLeft, Marine.BoringTurnRight, Marine.BoringWeapon
        };

        private void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
            Animation = GetComponent<Animation>();
            OnCompleteTimer = new UpdateTimer(gameObject);
            BoringTimer = new UpdateTimer(gameObject);

            float time = UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);

            Type type = typeof(Marine);
            foreach (var known in Enum.GetValues(type))
            {
                AnimationClip clip = ResourceManager.LoadAnimationClip<Marine>((Marine)known);
                Animation.AddClip(clip, clip.name);
            }

            Animation[Marine.AttackAirShot.GetName()].layer = 2;
            Animation[Marine.AttackGroundShot.GetName()].layer = 2;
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
            // Integer Random.Range excludes its upper bound, so one of the three run clips is
            // chosen on each call.
            int index = UnityEngine.Random.Range(0, RunArray.Length);
            Marine type = RunArray[index];
            CrossFade(type);
        }

        public void Shot()
        {
            // Ground is tested last, so a TargetType with both bits set plays the ground shot.
            // With neither bit set, Current keeps its value and its clip is cross-faded again.
            if ((TargetType & LocationArea.Air) != 0)
            {
                Current = Marine.AttackAirShot;
            }
            if ((TargetType & LocationArea.Ground) != 0)
            {
                Current = Marine.AttackGroundShot;
            }

            string name = Current.GetName();         
            Animation.CrossFade(name, 0.0f); 
        }

        public void LegsRun()
        {
            // Here Air takes precedence when both bits are set. Current is not updated, so
            // OnCompleteOnce still times the previous clip.
            Marine type = Marine.AttackGroundMove;
            if ((TargetType & LocationArea.Air) != 0)
            {
                type = Marine.AttackAirMove;
            }
            Animation.CrossFade(type.GetName(), 0.05f);
        }

        public void LegsIdle()
        {
            Marine type = Marine.AttackGroundStand;
            if ((TargetType & LocationArea.Air) != 0)
            {
                type = Marine.AttackAirStand;
            }
            Animation.CrossFade(type.GetName(), 0.05f);
        }

        public void StartAttack()
        {
            if ((TargetType & LocationArea.Air) != 0)
            {
                Current = Marine.AttackAirStart;
            }
            if ((TargetType & LocationArea.Ground) != 0)
            {
                // As in Shot, Ground overrides Air when both flags are set, and CrossFade records
                // the chosen start clip in Current.
                Current = Marine.AttackGroundStart;
            }      
            CrossFade(Current); 
        }

        public void StopAttack()
        {
            if ((TargetType & LocationArea.Air) != 0)
            {
                Current = Marine.AttackAirFinish;
            }
            if ((TargetType & LocationArea.Ground) != 0)
            {
                Current = Marine.AttackGroundFinish;
            }
            CrossFade(Current);
        }

        public void Idle()
        {
            CrossFade(Marine.Idle);

            float time = UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);
        }

        public void Die()
        {
            // Picks one of the five death clips at random. Current then names it, so
            // OnCompleteOnce waits for that clip's length.
            int index = UnityEngine.Random.Range(0, DeathArray.Length);
            Marine type = DeathArray[index];
            CrossFade(type);
        }

        public void SwitchTargetType(LocationArea type)
        {
            TargetType = type;
        }

        public void SwitchMode(UnitModes mode)
        {

        }


        private void CrossFade(Marine type)
        {
            Current = type;
            string name = type.GetName();
            Animation.CrossFade(name);
        }

        private void OnBoring()
        {
            if (Current != Marine.Idle)
                return;

            int index = UnityEngine.Random.Range(0, BoringArray.Length);
            Marine type = BoringArray[index];
            string name = type.GetName();
            AnimationClip clip = Animation.GetClip(name);
            string idle = Marine.Idle.GetName();
            // The variation plays now with Idle queued behind it, so the marine returns to its
            // idle loop when the variation ends.
            Animation.CrossFadeQueued(name, 0.3f, QueueMode.PlayNow);
            Animation.CrossFadeQueued(idle, 0.3f, QueueMode.CompleteOthers);

            // The next check waits out this clip plus a 3 to 10 s pause, so a 1.5 s clip and a 4 s
            // draw give 5.5 s.
            float time = clip.length + UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);
        }
    }
}
