/*
 * Lists six dyno animation identifiers, valued 0 to 5 by position.
 */
namespace Mars.Animations
{
	public enum Dyno
	{
		Idle,
		Run,
		Attack,
		Death,
		Damage01,
		Damage02
	}
}
