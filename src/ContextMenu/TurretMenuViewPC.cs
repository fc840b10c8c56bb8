/*
 * Supplies the two turret choices, HumanTurret and AntiAircraftGun, with their buttons, price
 * texts, hover events and price canvases, as the arrays that the BuildMenuViewPC overrides ask
 * for.
 */
using Mars.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.ContextMenu
{
    /// <summary>
    /// Desktop menu of a turret placeholder: HumanTurret and AntiAircraftGun.
    /// </summary>
    public class TurretMenuViewPC : BuildMenuViewPC
    {
        public Button HumanTurretButton;
        public Button AntiAircraftGunButton;

        public Text HumanTurretPriceText;
        public Text AntiAircraftGunPriceText;

        public HoverEvent HumanTurretHover;
        public HoverEvent AntiAircraftGunHover;

        public CanvasGroup HumanTurretPriceCanvas;
        public CanvasGroup AntiAircraftGunPriceCanvas;

        protected override Units[] MenuItems
        {
            // Index 0 is HumanTurret and index 1 is AntiAircraftGun in every array below, so one
            // choice's item, button, price text, hover and canvas share an index.
            get { return new[] { Units.HumanTurret, Units.AntiAircraftGun }; }
        }

        protected override Button[] Buttons
        {
            // A new array is built on each read, and an unassigned inspector field shows up as a
            // null entry at its index.
            get { return new Button[] { HumanTurretButton, AntiAircraftGunButton }; }
        }

        protected override Text[] PriceTexts
        {
            get { return new Text[] { HumanTurretPriceText, AntiAircraftGunPriceText }; }
        }

        protected override HoverEvent[] Hovers
        {
            get { return new HoverEvent[] { HumanTurretHover, AntiAircraftGunHover }; }
        }

        protected override CanvasGroup[] PriceCanvases
        {
            get { return new CanvasGroup[] { HumanTurretPriceCanvas, AntiAircraftGunPriceCanvas }; }
        }
    }
}
