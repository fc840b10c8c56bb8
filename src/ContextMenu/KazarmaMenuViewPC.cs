/*
 * A variant of the unit context menu that extends ContextMenuView, overriding its layout, pricing,
 * lock, tutorial and counter hooks for Marine, Bazooka and Mortar buttons. Awake runs the base
 * setup first, then wires clicks to OnMenuItemClicked and pointer enter and exit to ShowUnitInfo
 * and HideUnitInfo. Start pulls a separate counter widget for each button. Availability toggles
 * the button GameObjects on and off, and locking dims the price group and swaps the button sprite.
 * Per-unit lookups go through switch helpers that throw on any other Units value.
 */
using System;
using System.Collections.Generic;
using Evtebex.Utils;
using Mars.ContextMenu;
using Mars.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.ContextMenu
{
    public class KazarmaMenuViewPC : ContextMenuView, IContextMenuView
    {
        public Button MarineButton;
        public Button BazookaButton;
        public Button MortarButton;

        public Text MarinePriceText;
        public Text BazookaPriceText;
        public Text MortarPriceText;

        public HoverEvent MarineHover;
        public HoverEvent BazookaHover;
        public HoverEvent MortarHover;

        public CanvasGroup MarinePriceCanvas;
        public CanvasGroup BazookaPriceCanvas;
        public CanvasGroup MortarPriceCanvas;

        private ImageSwitcher MarineButtonImage; 
        private ImageSwitcher BazookaButtonImage; 
        private ImageSwitcher MortarButtonImage;

        private MenuItemCounter MarineCounter;
        private MenuItemCounter BazookaCounter;
        private MenuItemCounter MortarCounter;

        private ITutorialSingleAction FingerTap;

        protected override void Awake()
        {
            // Base setup runs before the wiring below.
            base.Awake();

            MarineButton.onClick.AddListener(() => OnMenuItemClicked(Units.Marine));
            BazookaButton.onClick.AddListener(() => OnMenuItemClicked(Units.Bazooka));
            MortarButton.onClick.AddListener(() => OnMenuItemClicked(Units.Mortar));

            // Every exit calls the same parameterless HideUnitInfo, whichever unit was being
            // shown.
            MarineHover.PointerEnter += () => ShowUnitInfo(Units.Marine);
            MarineHover.PointerExit += () => HideUnitInfo();
            BazookaHover.PointerEnter += () => ShowUnitInfo(Units.Bazooka);
            BazookaHover.PointerExit += () => HideUnitInfo();
            MortarHover.PointerEnter += () => ShowUnitInfo(Units.Mortar);
            MortarHover.PointerExit += () => HideUnitInfo();

            // GetComponentInChildren searches the button and then its children, returning the
            // first ImageSwitcher found.
            MarineButtonImage = MarineButton.GetComponentInChildren<ImageSwitcher>();
            BazookaButtonImage = BazookaButton.GetComponentInChildren<ImageSwitcher>();
            MortarButtonImage = MortarButton.GetComponentInChildren<ImageSwitcher>();

            // Unit info starts hidden until a pointer enters a button.
            HideUnitInfo();
        }

        private void Start()
        {
            // Each button gets its own pooled counter, parented under it with its local layout
            // kept, so counts and progress can show on all three at once; each starts hidden.
            MarineCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            MarineCounter.transform.SetParent(GetButton(Units.Marine).transform, false);
            MarineCounter.Hide();

            BazookaCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            BazookaCounter.transform.SetParent(GetButton(Units.Bazooka).transform, false);
            BazookaCounter.Hide();

            MortarCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            MortarCounter.transform.SetParent(GetButton(Units.Mortar).transform, false);
            MortarCounter.Hide();
        }

        public override void SetAvailable(IList<Units> availableUnits)
        {
            // Unlike KazarmaMenuView, availability only toggles each button's GameObject on or
            // off; no pivots are used and nothing is repositioned here.
            var isMarineAvailable = availableUnits.Contains(Units.Marine);
            MarineButton.gameObject.SetActive(isMarineAvailable);

            var isBazookaAvailable = availableUnits.Contains(Units.Bazooka);
            BazookaButton.gameObject.SetActive(isBazookaAvailable);

            var isMortarAvailable = availableUnits.Contains(Units.Mortar);
            MortarButton.gameObject.SetActive(isMortarAvailable);
        }

        public override void Show(IPriceProvider provider, Vector2 screenPosition)
        {
            // Base Show runs first, then prices are refreshed from the provider each time the menu
            // opens.
            base.Show(provider, screenPosition);

            SetMenuItemPrice(Units.Marine, provider.GetPrice(Units.Marine));
            SetMenuItemPrice(Units.Bazooka, provider.GetPrice(Units.Bazooka));
            SetMenuItemPrice(Units.Mortar, provider.GetPrice(Units.Mortar));
        }

        public override void ShowFingerTap(Units unitType)
        {
            var button = GetButton(unitType).GetComponent<RectTransform>();


            // The mouse-click widget is parented to the menu itself rather than the button's
            // parent, so it is placed by the button's world position. FingerTap keeps only the
            // latest widget, which HideFingerTap hides, so HideFingerTap must follow a
            // ShowFingerTap call.
            var singleTap = ResourceManager.GetFromPool<Widgets>(Widgets.MouseLeftClick2D);
            FingerTap = singleTap.GetComponentAs<ITutorialSingleAction>();
            singleTap.transform.SetParent(this.transform, false);
            singleTap.transform.position = button.position;
            FingerTap.Show(button.position);
        }

        public override void HideFingerTap()
        {
            FingerTap.Hide();
        }

        public override void ShowItemCount(Units unitType, int count)
        {
            var counter = GetMenuItemCounter(unitType);

            // A count of zero hides this unit's counter; any other value shows it at local offset
            // (50, 65, 0) from the button and writes the count.
            if (count == 0) counter.Hide();
            else
            {

        
                var position = Vector3.zero + new Vector3(50f, 65f, 0f);
                counter.Show(position);
                counter.SetCount(count);
            }
        }

        public override void SetItemProgress(Units unitType, float value)
        {
            var counter = GetMenuItemCounter(unitType);
            // Passes the value straight to the unit's own counter; no range is checked here.
            counter.SetProgress(value);
        }

        protected override void LockMenuItem(Units unitType)
        {
            // Locking is visual only: the sprite switches and the price group fades to 40% alpha,
            // but the button keeps receiving clicks.
            GetButtonImage(unitType).SetAlternateSprite();
            GetPriceCanvas(unitType).alpha = 0.4f;
        }

        protected override void UnlockMenuItem(Units unitType)
        {
            // Undoes LockMenuItem by restoring the default sprite and full alpha.
            GetButtonImage(unitType).SetDefaultSprite();
            GetPriceCanvas(unitType).alpha = 1.0f;
        }

        private Button GetButton(Units unitType)
        {
            switch (unitType)
            {
                case Units.Marine:
                    return MarineButton;

                case Units.Bazooka:
                    return BazookaButton;

                case Units.Mortar:
                    return MortarButton;

                default:
                    // Unit types other than the three mapped ones throw here and in the other
                    // lookup helpers.
                    throw new NotImplementedException();
            }
        }

        private MenuItemCounter GetMenuItemCounter(Units unitType)
        {
            switch (unitType)
            {
                case Units.Marine:
                    return MarineCounter;

                case Units.Bazooka:
                    return BazookaCounter;

                case Units.Mortar:
                    return MortarCounter;

                default:
                    throw new NotImplementedException();
            }
        }

        private Text GetPriceText(Units unitType)
        {
            switch (unitType)
            {
                case Units.Marine:
                    return MarinePriceText;

                case Units.Bazooka:
                    return BazookaPriceText;

                case Units.Mortar:
                    return MortarPriceText;

                default:
                    throw new NotImplementedException();
            }
        }

        private CanvasGroup GetPriceCanvas(Units unitType)
        {
            switch (unitType)
            {
                case Units.Marine:
                    return MarinePriceCanvas;

                case Units.Bazooka:
                    return BazookaPriceCanvas;

                case Units.Mortar:
                    return MortarPriceCanvas;

                default:
                    throw new NotImplementedException();
            }
        }

        private ImageSwitcher GetButtonImage(Units unitType)
        {
            switch (unitType)
            {
                case Units.Marine:
                    return MarineButtonImage;

                case Units.Bazooka:
                    return BazookaButtonImage;

                case Units.Mortar:
                    return MortarButtonImage;

                default:
                    throw new NotImplementedException();
            }
        }

        private void SetMenuItemPrice(Units unitType, int price)
        {
            GetPriceText(unitType).text = price.ToString();
        }
    }
}
