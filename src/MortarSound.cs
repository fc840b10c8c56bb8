/*
 * Plays mortar sounds for a unit. Awake registers the component with UnitComponents, creates six
 * shot-sound variants and parents them to this object so they follow the unit. Each Shot picks one
 * variant at random and plays it after a short delay, and AudioSource tracks that pick. Stop
 * reaches only the last picked source, while Pause and Resume reach all six. The movement and
 * attack hooks do nothing.
 */
using System;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class MortarSound: MonoBehaviour, IUnitSound
    {
        /// <summary>
        /// Seconds between a Shot call and the sound starting.
        /// </summary>
        private const float SoundDelay = 0.4f;

        /// <summary>
        /// The most recently chosen variant; it starts as the first one, so Stop works even before
        /// any shot.
        /// </summary>
        private IAudioSource AudioSource;
        private ZeroList<IAudioSource> AudioSources;
        private AudioManager AudioManager;
        private IResourceManager ResourceManager;

        private void Awake()
        {
            Mars.UnitComponents.Set(this);

            AudioManager = CompositionRoot.GetAudioManager();
            ResourceManager = CompositionRoot.GetResourceManager();

            AudioSources = new ZeroList<IAudioSource>(6) {
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.MortarShot01),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.MortarShot02),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.MortarShot03),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.MortarShot04),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.MortarShot05),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.MortarShot06),
            };

            foreach (IAudioSource sound in AudioSources) {
                // Parenting keeps each source on this unit's transform.
                sound.SetParent(transform);
            }

            AudioSource = AudioSources[0];
        }

        public void Shot()
        {
            // Random.Range with ints excludes the maximum, so with six sources the index is 0 to
            // 5.
            var index = UnityEngine.Random.Range(0, AudioSources.Count);
            AudioSource = AudioSources[index];

            AudioSource.PlayDelayed(SoundDelay);
        }

        public void Die ()
        {
        }

        public void Stop ()
        {
            // Stops only the variant picked last; an earlier shot that is still playing keeps
            // going.
            AudioSource.Stop();
        }

        public void Idle ()
        {
        }

        public void Run ()
        {
        }

        public void Pause ()
        {
            // Pauses every variant, because an earlier shot may still be playing.
            foreach (IAudioSource source in AudioSources) {
                source.Pause();
            }
        }

        public void Resume ()
        {
            foreach (IAudioSource source in AudioSources) {
                source.Resume();
            }
        }



        public void StartAttack ()
        {
        }

        public void StopAttack ()
        {
        }
  
    }
}
