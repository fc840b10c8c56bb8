/*
 * A bonus container that reports the blue bonus container unit type.
 */
namespace Mars
{
    public class BlueBonusContainer : AbstractBonusContainer
    {
        public override Units UnitType => Units.BlueBonusContainer;
    }
}
