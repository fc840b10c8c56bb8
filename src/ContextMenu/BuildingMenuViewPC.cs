using System;
using System.Collections.Generic;
using Evtebex.Utils;
using Mars.ContextMenu;
using Mars.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.ContextMenu
{
    /// <summary>
    /// Desktop menu of a building placeholder, as the barracks menu: availability toggles button
    /// objects, hovering shows unit info, and each building has its own counter with build progress.
    /// </summary>
    public class BuildingMenuViewPC : ContextMenuView, IContextMenuView
    {
        public Button KazarmaButton;
        public Button FactoryButton;

        public Text KazarmaPriceText;
        public Text FactoryPriceText;

        public HoverEvent KazarmaHover;
        public HoverEvent FactoryHover;

        public CanvasGroup KazarmaPriceCanvas;
        public CanvasGroup FactoryPriceCanvas;

        private ImageSwitcher KazarmaButtonImage;
        private ImageSwitcher FactoryButtonImage;

        private MenuItemCounter KazarmaCounter;
        private MenuItemCounter FactoryCounter;

        private ITutorialSingleAction FingerTap;

        protected override void Awake()
        {
            base.Awake();

            KazarmaButton.onClick.AddListener(() => OnMenuItemClicked(Units.Kazarma));
            FactoryButton.onClick.AddListener(() => OnMenuItemClicked(Units.Factory));

            KazarmaHover.PointerEnter += () => ShowUnitInfo(Units.Kazarma);
            KazarmaHover.PointerExit += () => HideUnitInfo();
            FactoryHover.PointerEnter += () => ShowUnitInfo(Units.Factory);
            FactoryHover.PointerExit += () => HideUnitInfo();

            // GetComponentInChildren also checks the button itself, so the switcher may sit on the
            // button or on any descendant.
            KazarmaButtonImage = KazarmaButton.GetComponentInChildren<ImageSwitcher>();
            FactoryButtonImage = FactoryButton.GetComponentInChildren<ImageSwitcher>();

            // The info panel is hidden at startup and appears only after a pointer enters a
            // button.
            HideUnitInfo();
        }

        private void Start()
        {
            // Each unit gets its own counter under its button, so several counts can show at once.
            // Until Start has run, ShowItemCount and SetItemProgress would hit a null counter.
            KazarmaCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            KazarmaCounter.transform.SetParent(GetButton(Units.Kazarma).transform, false);
            KazarmaCounter.Hide();

            FactoryCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            FactoryCounter.transform.SetParent(GetButton(Units.Factory).transform, false);
            FactoryCounter.Hide();
        }

        public override void SetAvailable(IList<Units> availableUnits)
        {
            // Deactivating a button also hides the counter parented under it.
            var isKazarmaAvailable = availableUnits.Contains(Units.Kazarma);
            KazarmaButton.gameObject.SetActive(isKazarmaAvailable);

            var isFactoryAvailable = availableUnits.Contains(Units.Factory);
            FactoryButton.gameObject.SetActive(isFactoryAvailable);
        }

        public override void Show(IPriceProvider provider, Vector2 screenPosition)
        {
            // Base Show runs first, then the prices are refreshed for every item, whether
            // available or not.
            base.Show(provider, screenPosition);

            SetMenuItemPrice(Units.Kazarma, provider.GetPrice(Units.Kazarma));
            SetMenuItemPrice(Units.Factory, provider.GetPrice(Units.Factory));
        }

        public override void ShowFingerTap(Units unitType)
        {
            var button = GetButton(unitType).GetComponent<RectTransform>();


            var singleTap = ResourceManager.GetFromPool<Widgets>(Widgets.MouseLeftClick2D);
            FingerTap = singleTap.GetComponentAs<ITutorialSingleAction>();
            // The widget is parented to the menu rather than the button. For that reason it is
            // placed by world position, not local position.
            singleTap.transform.SetParent(this.transform, false);
            singleTap.transform.position = button.position;
            FingerTap.Show(button.position);
        }

        public override void HideFingerTap()
        {
            // FingerTap is null until ShowFingerTap has run.
            FingerTap.Hide();
        }

        public override void ShowItemCount(Units unitType, int count)
        {
            var counter = GetMenuItemCounter(unitType);

            // A count of zero hides the counter instead of showing "0".
            if (count == 0) counter.Hide();
            else
            {


                // This offset is local to the button, 50 right and 65 up.
                var position = Vector3.zero + new Vector3(50f, 65f, 0f);
                counter.Show(position);
                counter.SetCount(count);
            }
        }

        public override void SetItemProgress(Units unitType, float value)
        {
            var counter = GetMenuItemCounter(unitType);
            // Progress is written even while the counter is hidden.
            counter.SetProgress(value);
        }

        protected override void LockMenuItem(Units unitType)
        {
            GetButtonImage(unitType).SetAlternateSprite();
            // Only the price is dimmed. The button stays interactable, so clicks still raise the
            // click event.
            GetPriceCanvas(unitType).alpha = 0.4f;
        }

        protected override void UnlockMenuItem(Units unitType)
        {
            GetButtonImage(unitType).SetDefaultSprite();
            GetPriceCanvas(unitType).alpha = 1.0f;
        }

        private Button GetButton(Units unitType)
        {
            switch (unitType)
            {
                case Units.Kazarma:
                    return KazarmaButton;

                case Units.Factory:
                    return FactoryButton;

                default:
                    throw new NotImplementedException();
            }
        }

        private MenuItemCounter GetMenuItemCounter(Units unitType)
        {
            switch (unitType)
            {
                case Units.Kazarma:
                    return KazarmaCounter;

                case Units.Factory:
                    return FactoryCounter;

                default:
                    throw new NotImplementedException();
            }
        }

        private Text GetPriceText(Units unitType)
        {
            switch (unitType)
            {
                case Units.Kazarma:
                    return KazarmaPriceText;

                case Units.Factory:
                    return FactoryPriceText;

                default:
                    throw new NotImplementedException();
            }
        }

        private CanvasGroup GetPriceCanvas(Units unitType)
        {
            switch (unitType)
            {
                case Units.Kazarma:
                    return KazarmaPriceCanvas;

                case Units.Factory:
                    return FactoryPriceCanvas;

                default:
                    throw new NotImplementedException();
            }
        }

        private ImageSwitcher GetButtonImage(Units unitType)
        {
            switch (unitType)
            {
                case Units.Kazarma:
                    return KazarmaButtonImage;

                case Units.Factory:
                    return FactoryButtonImage;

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
