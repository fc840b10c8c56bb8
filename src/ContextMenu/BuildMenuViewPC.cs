using System.Collections.Generic;
using Evtebex.Utils;
using Mars.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.ContextMenu
{
    /// <summary>
    /// Desktop menu of a building or placeholder, as the barracks menu is: availability toggles
    /// button objects, hovering shows unit info, and each item has its own counter with build
    /// progress. A view names its items and, in the same order, their buttons, prices, hover areas
    /// and price canvases.
    /// </summary>
    public abstract class BuildMenuViewPC : ContextMenuView, IContextMenuView
    {
        private readonly Dictionary<Units, ImageSwitcher> ButtonImages = new Dictionary<Units, ImageSwitcher>();
        private readonly Dictionary<Units, MenuItemCounter> Counters = new Dictionary<Units, MenuItemCounter>();

        private ITutorialSingleAction FingerTap;

        protected abstract Units[] MenuItems { get; }
        protected abstract Button[] Buttons { get; }
        protected abstract Text[] PriceTexts { get; }
        protected abstract HoverEvent[] Hovers { get; }
        protected abstract CanvasGroup[] PriceCanvases { get; }

        protected override void Awake()
        {
            base.Awake();

            foreach (var unitType in MenuItems)
            {
                var item = unitType;
                GetButton(item).onClick.AddListener(() => OnMenuItemClicked(item));
                var hover = Hovers[Index(item)];
                hover.PointerEnter += () => ShowUnitInfo(item);
                hover.PointerExit += () => HideUnitInfo();
                // GetComponentInChildren also checks the button itself.
                ButtonImages[item] = GetButton(item).GetComponentInChildren<ImageSwitcher>();
            }

            // The info panel appears only after a pointer enters a button.
            HideUnitInfo();
        }

        private void Start()
        {
            // Each item gets its own counter under its button, so several counts can show at once.
            foreach (var unitType in MenuItems)
            {
                var counter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
                counter.transform.SetParent(GetButton(unitType).transform, false);
                counter.Hide();
                Counters[unitType] = counter;
            }
        }

        public override void SetAvailable(IList<Units> availableUnits)
        {
            // Deactivating a button also hides the counter parented under it.
            foreach (var unitType in MenuItems)
            {
                GetButton(unitType).gameObject.SetActive(availableUnits.Contains(unitType));
            }
        }

        public override void Show(IPriceProvider provider, Vector2 screenPosition)
        {
            // The prices of every item are refreshed, whether available or not.
            base.Show(provider, screenPosition);

            foreach (var unitType in MenuItems)
            {
                PriceTexts[Index(unitType)].text = provider.GetPrice(unitType).ToString();
            }
        }

        public override void ShowFingerTap(Units unitType)
        {
            var button = GetButton(unitType).GetComponent<RectTransform>();

            var singleTap = ResourceManager.GetFromPool<Widgets>(Widgets.MouseLeftClick2D);
            FingerTap = singleTap.GetComponentAs<ITutorialSingleAction>();
            // Parented to the menu rather than the button, so it is placed by world position.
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
            var counter = Counters[unitType];

            // A count of zero hides the counter instead of showing "0".
            if (count == 0) counter.Hide();
            else
            {
                // This offset is local to the button, 50 right and 65 up.
                counter.Show(new Vector3(50f, 65f, 0f));
                counter.SetCount(count);
            }
        }

        public override void SetItemProgress(Units unitType, float value)
        {
            Counters[unitType].SetProgress(value);
        }

        protected override void LockMenuItem(Units unitType)
        {
            // Only the price is dimmed; the button still raises its click event.
            ButtonImages[unitType].SetAlternateSprite();
            PriceCanvases[Index(unitType)].alpha = 0.4f;
        }

        protected override void UnlockMenuItem(Units unitType)
        {
            ButtonImages[unitType].SetDefaultSprite();
            PriceCanvases[Index(unitType)].alpha = 1.0f;
        }

        private Button GetButton(Units unitType)
        {
            return Buttons[Index(unitType)];
        }

        private int Index(Units unitType)
        {
            return System.Array.IndexOf(MenuItems, unitType);
        }
    }
}
