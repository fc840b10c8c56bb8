/*
 * Supplies the building menu's two items, Kazarma then Factory, with their buttons, price texts,
 * hover areas and price canvases from public fields. The base desktop menu pairs these by array
 * position, so every array must keep the items' order.
 */
using Mars.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.ContextMenu
{
    /// <summary>
    /// Desktop menu of a building placeholder: Kazarma and Factory.
    /// </summary>
    public class BuildingMenuViewPC : BuildMenuViewPC
    {
        public Button KazarmaButton;
        public Button FactoryButton;

        public Text KazarmaPriceText;
        public Text FactoryPriceText;

        public HoverEvent KazarmaHover;
        public HoverEvent FactoryHover;

        public CanvasGroup KazarmaPriceCanvas;
        public CanvasGroup FactoryPriceCanvas;

        protected override Units[] MenuItems
        {
            // Each getter builds a new array on every read. The base finds an item with
            // Array.IndexOf, so Kazarma is index 0 and Factory index 1 in each array below.
            get { return new[] { Units.Kazarma, Units.Factory }; }
        }

        protected override Button[] Buttons
        {
            get { return new Button[] { KazarmaButton, FactoryButton }; }
        }

        protected override Text[] PriceTexts
        {
            get { return new Text[] { KazarmaPriceText, FactoryPriceText }; }
        }

        protected override HoverEvent[] Hovers
        {
            get { return new HoverEvent[] { KazarmaHover, FactoryHover }; }
        }

        protected override CanvasGroup[] PriceCanvases
        {
            get { return new CanvasGroup[] { KazarmaPriceCanvas, FactoryPriceCanvas }; }
        }
    }
}
