/*
 * Unit factory of type Kazarma whose three menu slots produce, in order, Marine, Mortar and
 * Bazooka.
 */
using Mars;

namespace Mars
{
    public class Kazarma : UnitFactory
    {
        public Kazarma()
        {
        }

        public override Units UnitType
        {
            get { return Units.Kazarma; }
        }

        /// <summary>
        /// The slot number sets the order of entries; each entry names a unit type that a separate
        /// class implements.
        /// </summary>
        protected override Units MenuItem1
        {
            get { return Units.Marine; }
        }

        protected override Units MenuItem2
        {
            get { return Units.Mortar; }
        }

        protected override Units MenuItem3
        {
            get { return Units.Bazooka; }
        }
    }
}
