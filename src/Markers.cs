/*
 * Names thirteen marker kinds, valued 0 to 12 by position.
 */
namespace Mars
{
    public enum Markers
    {
        AttackMarker,

        DestinationMarker,

        MovePointer,

        AttackPointer,

        HumanSelection,

        AlienSelection,

        MarkerTarget,

        FocusedTarget,

        MarkerTutorial,

		MarkerFinger,

		ResurrectHero,

		Dashed,

		DashedFaded
	}
}
