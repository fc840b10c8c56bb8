/*
 * Names two audio channels, SFX as 0 and Music as 1.
 */
namespace Mars
{
    public enum EAudioChannels
    {
        SFX,
        Music
    }
}
