/*
 * A player-owned building unit that has health but no weapon and cannot be selected by the player.
 */
using Mars;
using Mars.GameProperties;

namespace Mars
{
    /// <summary>
    /// The player's headquarters building. It has no weapon and no speed, only health.
    /// </summary>
    public class CommandCenter : BaseUnit
    {
        /// <summary>
        /// The centre's only stat, made together with the unit.
        /// </summary>
        public MaxHealth        MaxHealth = new MaxHealth();

        public CommandCenter()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            // Because the centre is not selectable, the capture radar's selectable check skips it
            // and it never captures a point.
            IsSelectable = false;
            Fraction = Fractions.Player;
        }

        public override Units UnitType
        {
            get { return Units.CommandCenter; }
        }

        public override LocationArea WeaponArea
        {
            get { return LocationArea.None; }
        }

        public override LocationArea MovementArea
        {
            get { return LocationArea.Ground; }
        }
    }
}
