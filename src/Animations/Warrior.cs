namespace Mars.Animations
{
    /// <summary>
    /// Lists thirteen warrior animation identifiers, valued 0 to 12, with AttackRunLegs last at 12.
    /// </summary>
    public enum Warrior
    {
		Idle,
		Run,
		AttackAirFinish,
		AttackAirShot,
		AttackAirStart,
		AttackGroundFinish,
		AttackGroundShot,
		AttackGroundStart,
		Death,
		IdleBoring01,
		IdleBoring02,
		IdleBoring03,
		AttackRunLegs
	}
}
