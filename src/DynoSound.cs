/*
 * Shot sounds for one unit type. It registers itself with UnitComponents, creates four shot sound
 * instances parented to the unit, and each Shot plays one of them at random. Stop affects only the
 * most recently chosen source, while Pause and Resume apply to all four; the other IUnitSound
 * calls do nothing.
 */
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class DynoSound : MonoBehaviour, IUnitSound
    {
        private AudioManager AudioManager;
        private IResourceManager ResourceManager;


        private IAudioSource AudioSource;
        private ZeroList<IAudioSource> AudioSources;


        public DynoSound()
        {

        }

        private void Awake()
        {
            UnitComponents.Set(this);

            AudioManager = CompositionRoot.GetAudioManager();
            ResourceManager = CompositionRoot.GetResourceManager();

            // A capacity of 4 matches the four shot clips added by the initializer.
            AudioSources = new ZeroList<IAudioSource>(4)
            {
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.DynoShot01),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.DynoShot02),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.DynoShot03),
                ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.DynoShot04)
            };
            foreach (IAudioSource item in AudioSources)
            {
                // Parenting makes the sound objects follow the unit's transform.
                item.SetParent(transform);
            }

            // Set here so that Stop has a source even before the first Shot.
            AudioSource = AudioSources[0];
        }

        public void Shot()
        {
            // The upper bound is exclusive, so indexes 0 to 3 can all be picked; AudioSource
            // remembers the choice for Stop.
            int next = Random.Range(0,AudioSources.Count);
            AudioSource = AudioSources[next];
            AudioSource.Play();
        }

        public void Die() { }

        public void Stop()
        {
            AudioSource.Stop();
        }

        public void Idle() { }

        public void Run() { }

        public void Pause()
        {
            foreach (IAudioSource item in AudioSources)
            {
                item.Pause();
            }
        }

        public void Resume()
        {
            foreach (IAudioSource item in AudioSources)
            {
                item.Resume();
            }
        }

        public void StartAttack() { }

        public void StopAttack() { }
    }
}
