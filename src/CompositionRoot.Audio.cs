using Mars.UI;

namespace Mars
{
	public static partial class CompositionRoot
	{
		public static AudioManager GetAudioManager()
		{
			return ForGame(() => FromPool<Tools, AudioManager>(Tools.AudioManager));
		}
	}
}
