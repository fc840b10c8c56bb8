/*
 * Plays a bonus object's idle sound until its container reports detection, then stops it and plays
 * a pick-up sound. Both sources are created in Awake: the idle one is parented to this object,
 * while the pick-up one is only placed at its starting position. Among the sound interface calls,
 * only Idle, Stop, Pause and Resume act; the rest are empty.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class GreenBonusSound : MonoBehaviour, IUnitSound
    {
        private IAudioSource IdleAudio;
        private IAudioSource PickUpAudio;

        private AudioManager AudioManager;
        private IResourceManager ResourceManager;

        private void Awake()
        {
            UnitComponents.Set(this);
            AudioManager = CompositionRoot.GetAudioManager();
            ResourceManager = CompositionRoot.GetResourceManager();

            IdleAudio = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.OrangeBonusIdle);
            IdleAudio.SetParent(transform);
            
            var pickUp = ResourceManager.CreatePrefabInstance<Sounds>(Sounds.BonusPickUp);
            pickUp.transform.position = transform.position;
            PickUpAudio = pickUp.GetComponentAs<IAudioSource>();
            // Scaled once here by the current SFX volume; nothing in this class updates it when
            // that volume changes later.
            PickUpAudio.Volume = PickUpAudio.DefaultVolume * AudioManager.SFXVolume;

            var bonusContainer = GetComponentInParent<AbstractBonusContainer>();
            // Requires an AbstractBonusContainer on this object or on a parent.
            bonusContainer.Detected += PickUp;
        }

        public void Idle()
        {
            IdleAudio.Play();
        }

        public void Run()
        {
            
        }

        public void Die()
        {
            
        }

        public void Stop()
        {
            IdleAudio.Stop();
            PickUpAudio.Stop();
        }
        
        public void Pause()
        {
            IdleAudio.Pause();
            PickUpAudio.Pause();
        }

        public void Resume()
        {
            IdleAudio.Resume();
            PickUpAudio.Resume();
        }

        private void PickUp()
        {
            IdleAudio.Stop();
            PickUpAudio.Play();
        }

        public void Shot()
        {
            
        }

        public void StartAttack()
        {
            
        }

        public void StopAttack()
        {
            
        }
    }
}
