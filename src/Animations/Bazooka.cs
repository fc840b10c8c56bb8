/*
 * Lists nineteen bazooka animation identifiers, valued 0 to 18 by position, so inserting a member
 * shifts every later value.
 */
namespace Mars.Animations
{
	public enum Bazooka
	{
		Idle,
		AttackFinish,
		AttackRecharge,
		Attack,
		AttackStart,
		BoringLook,
		BoringLookUp,
		BoringPushUps,
		BoringTurnLeft,
		BoringTurnRight,
		BoringWeapon,
		DeathBack,
		DeathForward,
		DeathKnee,
		DeathKneeFast,
		DeathSlide,
		Run01,
		Run02,
		Run03
	}
}
