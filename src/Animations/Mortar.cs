namespace Mars.Animations
{
    /// <summary>
    /// Lists eighteen mortar animation identifiers, valued 0 to 17 by position, with separate
    /// complete states after attack start and finish.
    /// </summary>
    public enum Mortar
    {
		Idle,
		Attack,
		AttackFinish,
		AttackFinishComplete,
		AttackRecharge,
		AttackStart,
		AttackStartComplete,
		BoringLookAside,
		BoringLookUp,
		BoringTurnLeft,
		BoringTurnRight,
		BoringWeapon,
		DeathAside,
		DeathBack,
		DeathForward,
		Run01,
		Run02,
		Run03
	}
}
