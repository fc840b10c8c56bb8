/*
 * Lists eight helicopter animation identifiers, valued 0 to 7 by position.
 */
namespace Mars.Animations
{
	public enum Helicopter
	{
		Idle,
		AttackFinish,
		AttackFire,
		AttackStart,
		Run,
		IdleBoring01,
		IdleBoring02,
		IdleBoring03
	}
}
