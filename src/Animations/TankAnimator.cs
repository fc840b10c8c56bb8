using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars.Animations
{
    /// <summary>
    /// Tank animator. The tank drives with Move and stops with MoveStop; in the stationary mode it
    /// fires StationaryShot instead of Shot. Die plays one of the three death clips at random.
    /// </summary>
    public class TankAnimator : MonoBehaviour, IAnimator
    {
        private Tank Current;
        private UnitModes Mode;
        private Animation Animation;
        private UpdateTimer OnCompleteTimer;
        private IResourceManager ResourceManager;

        private Tank[] DeathArray = new Tank[]
        {
            Tank.Death01, Tank.Death02, Tank.Death03
        };

        private void Awake()
        {
            Animation = GetComponent<Animation>();

            ResourceManager = CompositionRoot.GetResourceManager();
            OnCompleteTimer = new UpdateTimer(gameObject);

            Type type = typeof(Tank);
            foreach (var known in Enum.GetValues(type))
            {
                AnimationClip clip = ResourceManager.LoadAnimationClip<Tank>((Tank)known);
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
            CrossFade(Tank.Move);
        }

        public void Shot()
        {
            Current = Mode == UnitModes.Stationary ? Tank.StationaryShot : Tank.Shot;
            string name = Current.GetName();
            // Every shot restarts the clip.
            Animation.Stop(name);
            Animation.CrossFade(name, 0.0f);
        }

        public void StartAttack()
        {
            CrossFade(Tank.MoveStop);
        }

        public void StopAttack()
        {
            CrossFade(Tank.Idle);
        }

        public void Idle()
        {
            CrossFade(Tank.Idle);
        }

        public void Die()
        {
            int index = UnityEngine.Random.Range(0, DeathArray.Length);
            CrossFade(DeathArray[index]);
        }

        public void SwitchTargetType(LocationArea type)
        {

        }

        public void SwitchMode(UnitModes mode)
        {
            Mode = mode;
            CrossFade(mode == UnitModes.Stationary ? Tank.EnableStationary : Tank.DisableStationary);
        }

        private void CrossFade(Tank type)
        {
            Current = type;
            string name = type.GetName();
            Animation.CrossFade(name);
        }

        public void LegsRun()
        {
            // The tank's tracks drive it; it has no legs
        }

        public void LegsIdle()
        {
            // The tank's tracks drive it; it has no legs
        }
    }
}
