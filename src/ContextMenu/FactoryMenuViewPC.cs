/*
 * Supplies the factory menu's three items, Tank, Mech and Helicopter, with their buttons, price
 * texts, hover areas and price canvases from public fields. The base desktop menu matches them by
 * array position.
 */
using Mars.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.ContextMenu
{
    /// <summary>
    /// Desktop menu of the factory: Tank, Mech and Helicopter.
    /// </summary>
    public class FactoryMenuViewPC : BuildMenuViewPC
    {
        public Button TankButton;
        public Button MechButton;
        public Button HelicopterButton;

        public Text TankPriceText;
        public Text MechPriceText;
        public Text HelicopterPriceText;

        public HoverEvent TankHover;
        public HoverEvent MechHover;
        public HoverEvent HelicopterHover;

        /// <summary>
        /// The base drops these groups' alpha to 0.4 when it locks an item and sets it back to 1
        /// when it unlocks it.
        /// </summary>
        public CanvasGroup TankPriceCanvas;
        public CanvasGroup MechPriceCanvas;
        public CanvasGroup HelicopterPriceCanvas;

        protected override Units[] MenuItems
        {
            // This order fixes each item's index: Tank 0, Mech 1, Helicopter 2. Every array below
            // must list its fields in the same order, or a click, price or dimming lands on
            // another unit.
            get { return new[] { Units.Tank, Units.Mech, Units.Helicopter }; }
        }

        protected override Button[] Buttons
        {
            get { return new Button[] { TankButton, MechButton, HelicopterButton }; }
        }

        protected override Text[] PriceTexts
        {
            get { return new Text[] { TankPriceText, MechPriceText, HelicopterPriceText }; }
        }

        protected override HoverEvent[] Hovers
        {
            get { return new HoverEvent[] { TankHover, MechHover, HelicopterHover }; }
        }

        protected override CanvasGroup[] PriceCanvases
        {
            get { return new CanvasGroup[] { TankPriceCanvas, MechPriceCanvas, HelicopterPriceCanvas }; }
        }
    }
}
