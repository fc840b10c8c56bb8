using Mars;

namespace Mars
{
    /// <summary>
    /// Factory building whose three menu slots produce Tank, Mech and Helicopter, in that order.
    /// </summary>
    public class Factory : UnitFactory
    {
        public override Units UnitType
        {
            get { return Units.Factory; }
        }

        protected override Units MenuItem1
        {
            get { return Units.Tank; }
        }

        protected override Units MenuItem2
        {
            get { return Units.Mech; }
        }

        protected override Units MenuItem3
        {
            get { return Units.Helicopter; }
        }
    }
}
