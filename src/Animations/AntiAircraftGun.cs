/*
 * Lists seven animation identifiers for the anti-aircraft gun, valued 0 to 6 by position.
 */
namespace Mars.Animations
{
	public enum AntiAircraftGun
	{
		AirTurn01,
		AirTurn02,
		AirTurn03,
		AirTurn04,
		AirTurn05,
		AirTurn06,
		AirTurnBack01
	}
}
