/*
 * Creates one ambient-music audio instance when the object wakes and passes stop, pause, resume,
 * volume and play straight through to it. The instance exists only after Awake, so none of the
 * calls work before that.
 */
using DaikonForge.Tween;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class MissionSound: MonoBehaviour
    {
        private const float SoundDelay = 0.6f;

        private AudioManager AudioManager;
        private IResourceManager ResourceManager;
        private IAudioSource AudioSource;

        private void Awake()
        {
            AudioManager = CompositionRoot.GetAudioManager();
            ResourceManager = CompositionRoot.GetResourceManager();
            AudioSource = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.GameAmbient);
        }

        public void Stop()
        {
            AudioSource.Stop();
        }

        public void Pause()
        {
            AudioSource.Pause();
        }

        public void Resume()
        {
            AudioSource.Resume();
        }

        public void SetMusicVolume(float volume)
        {
            AudioSource.Volume = volume;
        }

        public void Play()
        {
            AudioSource.Play();
        }
    }
}
