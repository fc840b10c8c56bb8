/*
 * Plays a mech's clips for IAnimator and, through RunAnimation, loops alternating left and right
 * step clips while raising a step event for each. Awake loads one clip per Mech value, arms
 * BoringTimer and hands itself to whichever of MechBehaviour and AutoBattleMechBehaviour is on the
 * object. Attack and shot calls choose air or ground clips from TargetType, Die picks a random
 * death clip, and Idle re-arms the boring timer. State changes made through the private CrossFade
 * first call RunTimer.SetNOOP. Shot, LegsRun and LegsIdle play clips directly and leave RunTimer
 * untouched.
 */
using Mars.UnitBehaviour;
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.Animations
{
    public static class MechExtension
    {
        public static string GetName(this Mech animation)
        {
            IEnumCache cache = CompositionRoot.GetEnumCache();
            return cache.GetName(animation);
        }
    }

    public class MechAnimator : MonoBehaviour, IAnimator, IStepsAnimator
    {
        private const float MinBoringTime = 3.0f;
        private const float MaxBoringTime = 10.0f;

        private Mech Current;
        private Animation Animation;
        private UpdateTimer OnCompleteTimer;
        private UpdateTimer BoringTimer;
        private UpdateTimer RunTimer;
        private IResourceManager ResourceManager;
        private LocationArea TargetType = LocationArea.Ground;

        /// <summary>
        /// Both events start with an empty handler, so RunAnimation can raise them when nothing has
        /// subscribed.
        /// </summary>
        public event System.Action LeftStepCompleted = () => { };
        public event System.Action RightStepCompleted = () => { };

        private Mech[] RunArray = new Mech[]
        {
            Mech.RunLeftStep, Mech.RunRightStep
        };

        private Mech[] DeathArray = new Mech[]
        {
            Mech.Death01, Mech.Death02, Mech.Death03, Mech.Death04, Mech.Death05
        };

        private Mech[] BoringArray = new Mech[]
        {
            Mech.Boring01, Mech.Boring02, Mech.Boring03
        };

        private void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
            Animation = GetComponent<Animation>();
            OnCompleteTimer = new UpdateTimer(gameObject);
            BoringTimer = new UpdateTimer(gameObject);
            RunTimer = new UpdateTimer(gameObject);

            float time = UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);

            Type type = typeof(Mech);
            foreach (var known in Enum.GetValues(type))
            {
                AnimationClip clip = ResourceManager.LoadAnimationClip<Mech>((Mech)known);
                Animation.AddClip(clip, clip.name);
            }

            MechBehaviour mechScript = gameObject.GetComponentAs<MechBehaviour>();
            AutoBattleMechBehaviour autoBattleScript = gameObject.GetComponentAs<AutoBattleMechBehaviour>();

            // Either script may be absent, so each one is told about the animator only when it is
            // found.
            if (mechScript != null)
            {
                mechScript.SetMechAnimator(this);
            }
            if (autoBattleScript != null)
            {
                autoBattleScript.SetMechAnimator(this);
            }
        }

        public void OnCompleteOnce(Action callback)
        {
            string name = Current.GetName();
            AnimationClip clip = Animation.GetClip(name);
            OnCompleteTimer.SetOnce(clip.length, callback);
        }

        public void Run()
        {
            RunAnimation(0);
        }

        /// <summary>
        /// Index 0 raises LeftStepCompleted and plays RunLeftStep, and index 1 raises
        /// RightStepCompleted and plays RunRightStep. Each step arms RunTimer for its clip length
        /// and then calls back with the other index, so Run starts the sequence 0, 1, 0, 1 and so
        /// on.
        /// </summary>
        private void RunAnimation(int animIndex)
        {
            if (animIndex == 0)
            {
                LeftStepCompleted();
            }
            if (animIndex == 1)
            {
                RightStepCompleted();
            }

            Current = RunArray[(int)animIndex];

            // A zero fade snaps to the step clip, so consecutive steps switch at once.
            Animation.CrossFade(Current.GetName(), 0.0f);

            RunTimer.SetOnce(Animation[RunArray[(int)animIndex].GetName()].length, () =>
            {
                RunAnimation(animIndex > 0 ? 0 : 1);
            });
        }

        public void Shot()
        {
            if ((TargetType & LocationArea.Air) != 0)
            {
                Current = Mech.AttackAirFire;
            }
            // Ground is tested last, so both flags set select AttackFire. With neither set,
            // Current keeps its value.
            if ((TargetType & LocationArea.Ground) != 0)
            {
                Current = Mech.AttackFire;
            }

            string name = Current.GetName();
            Animation.CrossFade(name, 0.0f);
        }

        public void LegsRun()
        {           
            // LegsRun and LegsIdle both play the fire clip for the target area, with Air winning
            // when both flags are set, and neither one updates Current.
            Mech type = Mech.AttackFire;
            if ((TargetType & LocationArea.Air) != 0)
            {
                type = Mech.AttackAirFire;
            }
            Animation.CrossFade(type.GetName(), 0.05f);
        }

        public void LegsIdle()
        {       
            Mech type = Mech.AttackFire;
            if ((TargetType & LocationArea.Air) != 0)
            {
                type = Mech.AttackAirFire;
            }
            Animation.CrossFade(type.GetName(), 0.05f);
        }

        public void StartAttack()
        {
            if ((TargetType & LocationArea.Air) != 0)
            {
                Current = Mech.AttackAirStart;
            }
            if ((TargetType & LocationArea.Ground) != 0)
            {
                Current = Mech.AttackStart;
            }
            CrossFade(Current);
        }

        public void StopAttack()
        {
            if ((TargetType & LocationArea.Air) != 0)
            {
                Current = Mech.AttackAirFinish;
            }
            if ((TargetType & LocationArea.Ground) != 0)
            {
                Current = Mech.AttackFinish;
            }
            CrossFade(Current);
        }

        public void Idle()
        {
            CrossFade(Mech.Idle);

            float time = UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);
        }

        public void Die()
        {
            // Integer Random.Range excludes its upper bound, so any of the five death clips can be
            // picked.
            int index = UnityEngine.Random.Range(0, DeathArray.Length);
            Mech type = DeathArray[index];
            CrossFade(type);
        }

        public void SwitchTargetType(LocationArea type)
        {
            TargetType = type;
        }

        public void SwitchMode(UnitModes mode)
        {

        }

        private void CrossFade(Mech type)
        {
            RunTimer.SetNOOP();

            Current = type;
            string name = type.GetName();
            Animation.CrossFade(name);
        }

        private void OnBoring()
        {
            if (Current != Mech.Idle)
                return;

            int index = UnityEngine.Random.Range(0, BoringArray.Length);
            Mech type = BoringArray[index];
            string name = type.GetName();
            AnimationClip clip = Animation.GetClip(name);
            string idle = Mech.Idle.GetName();
            // The boring clip plays at once, with Idle queued to resume when it completes.
            Animation.CrossFadeQueued(name, 0.3f, QueueMode.PlayNow);
            Animation.CrossFadeQueued(idle, 0.3f, QueueMode.CompleteOthers);

            // The next check follows the clip's length plus a 3 to 10 s pause, so a 2 s clip with
            // a 6 s draw waits 8 s.
            float time = clip.length + UnityEngine.Random.Range(MinBoringTime, MaxBoringTime);
            BoringTimer.SetOnce(time, OnBoring);
        }
    }

    
}
