/*
 * A bonus container that reports its unit type as GreenBonusContainer.
 */
using UnityEngine;

namespace Mars
{
    public class GreenBonusContainer : AbstractBonusContainer
    {
        public override Units UnitType => Units.GreenBonusContainer;
    }
}
