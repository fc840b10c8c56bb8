/// <summary>
/// Two sound categories, Attack and Hit, with the default values zero and one.
/// </summary>
public enum SoundType
{
	Attack,
	Hit
}
