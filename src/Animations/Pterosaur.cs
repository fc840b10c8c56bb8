/*
 * Lists three pterosaur animation identifiers: Idle 0, Fly 1, Fire 2.
 */
namespace Mars.Animations
{
    public enum Pterosaur
    {
		Idle,
		Fly,
		Fire
	}
}
