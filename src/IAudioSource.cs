/*
 * Wraps a playable sound: volume, pitch, length and default volume, play controls including
 * delayed play, a promise-returning PlayAndDisable, and re-parenting under a Transform.
 */
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
    public interface IAudioSource
    {
        bool IsPlaying { get; }

        float Volume { get; set; }
        
        float Pitch { get; set; }

        float Length { get; }

        float DefaultVolume { get; }

        void Play();

        void Stop();

        void Pause();

        void Resume();

        void PlayDelayed(float delay);

        IPromise PlayAndDisable();

        void SetChannelVolume();

        void SetParent(Transform parent);
    }
}
