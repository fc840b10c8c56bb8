/*
 * Plays a flying unit's sounds: six shot clips created as child audio sources, plus a separate
 * death sound, all made through the resource manager in Awake. Shot picks one of the six at
 * random. Stop acts on the last picked clip, while Pause and Resume act on the whole set together
 * with the death sound.
 */
using Mars.GameProperties;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class PterosaurSound : MonoBehaviour, IUnitSound
    {
        private const float SoundDelay = 0f;
        private IAudioSource AudioSource;
        private IAudioSource DieSound;
        private Evtebex.Collections.ZeroList<IAudioSource> AudioSources;
        private AudioManager AudioManager;
        private IResourceManager ResourceManager;

        private void Awake()
        {
            UnitComponents.Set(this);
            AudioManager = CompositionRoot.GetAudioManager();

            ResourceManager = CompositionRoot.GetResourceManager();
            AudioSources = new Evtebex.Collections.ZeroList<IAudioSource>(6)
            {
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.PterosaurShot01),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.PterosaurShot02),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.PterosaurShot03),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.PterosaurShot04),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.PterosaurShot05),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.PterosaurShot06)
            };
            foreach (var item in AudioSources)
            {
                item.SetParent(transform);
            }
            // Starts with the first clip, so Stop has a source to stop even before any shot.
            AudioSource = AudioSources[0];
            DieSound = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.PterosaurDie);
        }

        public void Shot()
        {
            // Integer Range excludes the upper bound, so the index runs from 0 to 5 for six clips.
            int index = UnityEngine.Random.Range(0, AudioSources.Count);
            AudioSource = AudioSources[index];
            AudioSource.PlayDelayed(SoundDelay);
        }

        public void Die()
        {
            DieSound.Play();
        }

        public void Stop()
        {
            DieSound.Stop();
            // Only the most recently picked shot clip is stopped; the other five keep playing if
            // they are still sounding.
            AudioSource.Stop();
        }

        /// <summary>
        /// Idle, Run and the attack start and stop hooks make no sound.
        /// </summary>
        public void Idle()
        {
        }

        public void Run()
        {
        }

        public void Pause()
        {
            foreach (var item in AudioSources)
            {
                item.Pause();
            }
            DieSound.Pause();
        }

        public void Resume()
        {
            foreach (var item in AudioSources)
            {
                item.Resume();
            }
            DieSound.Resume();
        }

        public void StartAttack()
        {
        }

        public void StopAttack()
        {
        }
    }
}
