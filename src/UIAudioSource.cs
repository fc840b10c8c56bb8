/*
 * A UI audio source whose volume is scaled by the global SFX volume.
 */
using UnityEngine;
using Mars;

namespace Mars
{
    public class UIAudioSource : BaseAudioSource
    {
        public UIAudioSource()
        {
        }

        public override void SetChannelVolume()
        {
            // For example, a DefaultVolume of 0.8 with an SFXVolume of 0.5 gives 0.4.
            Volume = DefaultVolume * AudioManager.SFXVolume;
        }
    }
}
