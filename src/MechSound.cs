/*
 * Plays a mech's sounds through three audio sources, for its shot and its left and right steps.
 * Awake creates them from prefabs, parents them here, and hands this component to any
 * MechBehaviour or AutoBattleMechBehaviour on the same object. Stop, Pause and Resume act on all
 * three sources, while Die, Run and Shot do nothing.
 */
namespace Mars
{
    using Evtebex.Utils;
    using UnityEngine;

    public class MechSound : MonoBehaviour, IUnitSound
    {
        /// <summary>
        /// Seconds between StartAttack and the shot sound.
        /// </summary>
        private const float SoundDelay = 0.6f;

        IAudioSource AudioSource;
        IAudioSource LeftStepSource;
        IAudioSource RightStepSource;

        UpdateTimer MovingTimer;
        AudioManager AudioManager;
        IResourceManager ResourceManager;

        private void Awake()
        {
            this.AudioManager = CompositionRoot.GetAudioManager();

            this.ResourceManager = CompositionRoot.GetResourceManager();
            this.AudioSource = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.HumanMechShot);
            this.AudioSource.SetParent(transform);

            this.LeftStepSource = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.HumanMechLeftStep);
            this.LeftStepSource.SetParent(transform);

            this.RightStepSource = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.HumanMechRightStep);
            this.RightStepSource.SetParent(transform);

            this.MovingTimer = new UpdateTimer(this.gameObject);

            // Both behaviours are looked up, and each one found is given this component.
            var manual = this.gameObject.GetComponentAs<Mars.UnitBehaviour.MechBehaviour>();
            var auto = this.gameObject.GetComponentAs<Mars.UnitBehaviour.AutoBattleMechBehaviour>();

            if (manual != null)
            {
                manual.SetMechSound(this);
            }

            if (auto != null)
            {
                auto.SetMechSound(this);
            }
        }

        public void StartAttack()
        {
            this.AudioSource.PlayDelayed(SoundDelay);
        }

        public void StopAttack()
        {
            this.AudioSource.Stop();
        }

        public void Die()
        {

        }

        public void Stop()
        {
            this.AudioSource.Stop();
            this.MovingTimer.SetNOOP();

            LeftStepSource.Stop();
            RightStepSource.Stop();
        }

        /// <summary>
        /// Only parks the timer, so step sounds already scheduled keep playing.
        /// </summary>
        public void Idle()
        {
            this.MovingTimer.SetNOOP();
        }

        public void Run()
        {

        }

        public void Pause()
        {
            this.AudioSource.Pause();

            LeftStepSource.Pause();
            RightStepSource.Pause();
        }

        public void Resume()
        {
            this.AudioSource.Resume();

            LeftStepSource.Resume();
            RightStepSource.Resume();
        }

        public void Shot()
        {
        }

        /// <summary>
        /// Step sounds start 0.2 seconds after the call, sooner than the shot.
        /// </summary>
        public void LeftStep()
        {
            LeftStepSource.PlayDelayed(0.2f);
        }

        public void RightStep()
        {
            RightStepSource.PlayDelayed(0.2f);
        }
    }
}
