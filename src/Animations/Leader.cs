/*
 * Lists five leader animation identifiers, valued 0 to 4 by position.
 */
namespace Mars.Animations
{
    public enum Leader
    {
		Idle,
		Run,
		Buff,
		Boring01,
		Boring02
    }
}
