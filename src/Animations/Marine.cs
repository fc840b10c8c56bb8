/*
 * Lists twenty-eight marine animation identifiers, valued 0 to 27 by position, covering run
 * variants, air and ground attack phases, boring idles and deaths.
 */
namespace Mars.Animations
{
	public enum Marine
	{
		Idle,
		Run01,
		Run02,
		Run03,
		AttackAirFinish,
		AttackAirShot,
		AttackAirStart,
		AttackAirTripleShot,
		AttackGroundBurst,
		AttackGroundFinish,
		AttackGroundShot,
		AttackGroundStart,
		AttackGroundTripleShot,
		BoringLook,
		BoringLookUp,
		BoringShoulders,
		BoringTurnLeft,
		BoringTurnRight,
		BoringWeapon,
		DeathAside,
		DeathBack,
		DeathBent,
		DeathForward,
		DeathStepBack,
		/// <summary>
		/// These four sit after the death entries, so they take values 24 to 27.
		/// </summary>
		AttackAirMove,
		AttackAirStand,
		AttackGroundMove,
		AttackGroundStand
	}
}
