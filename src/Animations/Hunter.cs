/*
 * Lists nine hunter animation identifiers, valued 0 to 8 by position.
 */
namespace Mars.Animations
{
	public enum Hunter
	{
		Idle,
		Run,
		AttackStart,
		AttackStop,
		AttackFire,
		AttackRunLegs,
		Damage01,
		Damage02,
		Death
	}
}
