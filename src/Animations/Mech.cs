namespace Mars.Animations
{
    /// <summary>
    /// Lists eighteen mech animation identifiers, valued 0 to 17 by position, including separate
    /// left and right step runs.
    /// </summary>
    public enum Mech
    {
		Idle,
		Run,
		RunLeftStep,
		RunRightStep,
		AttackFire,
		AttackStart,
		AttackFinish,
		AttackAirFire,
		AttackAirStart,
		AttackAirFinish,
		Boring01,
		Boring02,
		Boring03,
		Death01,
		Death02,
		Death03,
		Death04,
		Death05,
	}
}
