/*
 * Music audio source whose volume is DefaultVolume times the music channel volume, applied again
 * on each enable.
 */
namespace Mars
{
	public class MusicAudioSource : BaseAudioSource
	{
		public override void SetChannelVolume()
		{
			Volume = DefaultVolume * AudioManager.MusicVolume;
		}

		protected override void OnEnable()
		{
			SetChannelVolume();
		}

		protected override void OnDisable()
		{
		}
	}
}
