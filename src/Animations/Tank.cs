namespace Mars.Animations
{
	/// <summary>
	/// Lists ten tank animation identifiers, valued 0 to 9 by position.
	/// </summary>
	public enum Tank
	{
		Idle,
		Move,
		MoveStop,
		EnableStationary,
		DisableStationary,
		Shot,
		StationaryShot,
		Death01,
		Death02,
		Death03
	}
}
