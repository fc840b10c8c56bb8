/*
 * Sets the volume to the default scaled by the global effects volume: a default of 0.8 at half
 * volume gives 0.4.
 */
using Evtebex.Utils;
namespace Mars
{
    public class SFXAudioSource : BaseAudioSource
    {
        public override void SetChannelVolume()
        {
            Volume = DefaultVolume * AudioManager.SFXVolume;
        }
    }
}
