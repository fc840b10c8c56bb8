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
    /// Desktop menu of the factory, as the barracks menu: availability toggles button objects,
    /// hovering shows unit info, and each unit has its own counter with build progress.
    /// </summary>
    public class FactoryMenuViewPC : ContextMenuView, IContextMenuView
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

        public CanvasGroup TankPriceCanvas;
        public CanvasGroup MechPriceCanvas;
        public CanvasGroup HelicopterPriceCanvas;

        private ImageSwitcher TankButtonImage;
        private ImageSwitcher MechButtonImage;
        private ImageSwitcher HelicopterButtonImage;

        private MenuItemCounter TankCounter;
        private MenuItemCounter MechCounter;
        private MenuItemCounter HelicopterCounter;

        private ITutorialSingleAction FingerTap;

        protected override void Awake()
        {
            base.Awake();

            TankButton.onClick.AddListener(() => OnMenuItemClicked(Units.Tank));
            MechButton.onClick.AddListener(() => OnMenuItemClicked(Units.Mech));
            HelicopterButton.onClick.AddListener(() => OnMenuItemClicked(Units.Helicopter));

            TankHover.PointerEnter += () => ShowUnitInfo(Units.Tank);
            TankHover.PointerExit += () => HideUnitInfo();
            MechHover.PointerEnter += () => ShowUnitInfo(Units.Mech);
            MechHover.PointerExit += () => HideUnitInfo();
            HelicopterHover.PointerEnter += () => ShowUnitInfo(Units.Helicopter);
            HelicopterHover.PointerExit += () => HideUnitInfo();

            // GetComponentInChildren also checks the button itself, so the switcher may sit on the
            // button or on any descendant.
            TankButtonImage = TankButton.GetComponentInChildren<ImageSwitcher>();
            MechButtonImage = MechButton.GetComponentInChildren<ImageSwitcher>();
            HelicopterButtonImage = HelicopterButton.GetComponentInChildren<ImageSwitcher>();

            // The info panel is hidden at startup and appears only after a pointer enters a
            // button.
            HideUnitInfo();
        }

        private void Start()
        {
            // Each unit gets its own counter under its button, so several counts can show at once.
            // Until Start has run, ShowItemCount and SetItemProgress would hit a null counter.
            TankCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            TankCounter.transform.SetParent(GetButton(Units.Tank).transform, false);
            TankCounter.Hide();

            MechCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            MechCounter.transform.SetParent(GetButton(Units.Mech).transform, false);
            MechCounter.Hide();

            HelicopterCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            HelicopterCounter.transform.SetParent(GetButton(Units.Helicopter).transform, false);
            HelicopterCounter.Hide();
        }

        public override void SetAvailable(IList<Units> availableUnits)
        {
            // Deactivating a button also hides the counter parented under it.
            var isTankAvailable = availableUnits.Contains(Units.Tank);
            TankButton.gameObject.SetActive(isTankAvailable);

            var isMechAvailable = availableUnits.Contains(Units.Mech);
            MechButton.gameObject.SetActive(isMechAvailable);

            var isHelicopterAvailable = availableUnits.Contains(Units.Helicopter);
            HelicopterButton.gameObject.SetActive(isHelicopterAvailable);
        }

        public override void Show(IPriceProvider provider, Vector2 screenPosition)
        {
            // Base Show runs first, then the prices are refreshed for every item, whether
            // available or not.
            base.Show(provider, screenPosition);

            SetMenuItemPrice(Units.Tank, provider.GetPrice(Units.Tank));
            SetMenuItemPrice(Units.Mech, provider.GetPrice(Units.Mech));
            SetMenuItemPrice(Units.Helicopter, provider.GetPrice(Units.Helicopter));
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
                case Units.Tank:
                    return TankButton;

                case Units.Mech:
                    return MechButton;

                case Units.Helicopter:
                    return HelicopterButton;

                default:
                    throw new NotImplementedException();
            }
        }

        private MenuItemCounter GetMenuItemCounter(Units unitType)
        {
            switch (unitType)
            {
                case Units.Tank:
                    return TankCounter;

                case Units.Mech:
                    return MechCounter;

                case Units.Helicopter:
                    return HelicopterCounter;

                default:
                    throw new NotImplementedException();
            }
        }

        private Text GetPriceText(Units unitType)
        {
            switch (unitType)
            {
                case Units.Tank:
                    return TankPriceText;

                case Units.Mech:
                    return MechPriceText;

                case Units.Helicopter:
                    return HelicopterPriceText;

                default:
                    throw new NotImplementedException();
            }
        }

        private CanvasGroup GetPriceCanvas(Units unitType)
        {
            switch (unitType)
            {
                case Units.Tank:
                    return TankPriceCanvas;

                case Units.Mech:
                    return MechPriceCanvas;

                case Units.Helicopter:
                    return HelicopterPriceCanvas;

                default:
                    throw new NotImplementedException();
            }
        }

        private ImageSwitcher GetButtonImage(Units unitType)
        {
            switch (unitType)
            {
                case Units.Tank:
                    return TankButtonImage;

                case Units.Mech:
                    return MechButtonImage;

                case Units.Helicopter:
                    return HelicopterButtonImage;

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
