/*
 * Plays the warrior's clips when its unit code calls it. Awake loads a clip for every Warrior
 * value into the Animation under the clip's own name, then hands the animator to
 * UnitComponents.Set. Run, Idle and the attack calls cross-fade to a clip and record it as
 * Current, and OnCompleteOnce times that clip. SwitchTargetType only stores the target area, so it
 * has to come before StartAttack, Shot or StopAttack for them to choose the air clips.
 */
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.Animations
{
    /// <summary>
    /// Maps Warrior values to clip names through the shared enum cache.
    /// </summary>
    public static class WarriorExtension
    {
        public static string GetName(this Warrior animation)
        {
            IEnumCache cache = CompositionRoot.GetEnumCache();
            return cache.GetName(animation);
        }
    }

    /// <summary>
    /// Warrior animator. TargetType chooses between the air and ground attack clips, as the
    /// marine's does; the attack legs clip runs on layer 2 over the body clips.
    /// </summary>
    public class WarriorAnimator : MonoBehaviour, IAnimator
    {
        private Warrior Current;
        private Animation Animation;
        private UpdateTimer OnCompleteTimer;
        private IResourceManager ResourceManager;
        private LocationArea TargetType = LocationArea.Ground;

        private void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
            Animation = GetComponent<Animation>();
            OnCompleteTimer = new UpdateTimer(gameObject);

            Type type = typeof(Warrior);
            foreach (var known in Enum.GetValues(type))
            {
                AnimationClip clip = ResourceManager.LoadAnimationClip<Warrior>((Warrior)known);
                Animation.AddClip(clip, clip.name);
            }

            // AddClip leaves a clip on layer 0, so putting the legs clip on layer 2 lets it blend
            // over the body clips instead of replacing them.
            Animation[Warrior.AttackRunLegs.GetName()].layer = 2;
            UnitComponents.Set(this);
        }

        public void OnCompleteOnce(Action callback)
        {
            // Times whatever clip is in Current. LegsRun does not change Current, so this never
            // waits on the legs clip.
            string name = Current.GetName();
            AnimationClip clip = Animation.GetClip(name);
            OnCompleteTimer.SetOnce(clip.length, callback);
        }

        public void Run()
        {
            CrossFade(Warrior.Run);
        }

        public void Shot()
        {
            // Any target area with the Air bit set gets the air shot; every other area gets the
            // ground shot.
            Current = (TargetType & LocationArea.Air) != 0 ? Warrior.AttackAirShot : Warrior.AttackGroundShot;
            string name = Current.GetName();
            // Every shot restarts the clip.
            Animation.Stop(name);
            Animation.CrossFade(name, 0.0f);
        }

        public void StartAttack()
        {
            CrossFade((TargetType & LocationArea.Air) != 0 ? Warrior.AttackAirStart : Warrior.AttackGroundStart);
        }

        public void StopAttack()
        {
            CrossFade((TargetType & LocationArea.Air) != 0 ? Warrior.AttackAirFinish : Warrior.AttackGroundFinish);
        }

        public void Idle()
        {
            CrossFade(Warrior.Idle);
        }

        public void Die()
        {
            Current = Warrior.Death;
            // StopAll ends every playing clip, including the legs layer, while the death clip
            // fades in over 0.3 s.
            Animation.CrossFade(Current.GetName(), 0.3f, PlayMode.StopAll);
        }

        public void SwitchTargetType(LocationArea type)
        {
            TargetType = type;
        }

        public void SwitchMode(UnitModes mode)
        {

        }

        public void LegsRun()
        {
            // Fades the legs in over 0.05 s on their own layer and leaves Current and the body
            // clip as they are.
            Animation.CrossFade(Warrior.AttackRunLegs.GetName(), 0.05f);
        }

        public void LegsIdle()
        {
            // Stops the legs clip at once, without a fade.
            Animation.Stop(Warrior.AttackRunLegs.GetName());
        }

        private void CrossFade(Warrior type)
        {
            Current = type;
            string name = type.GetName();
            Animation.CrossFade(name);
        }
    }
}
