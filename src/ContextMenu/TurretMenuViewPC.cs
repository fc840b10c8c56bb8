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
    /// Desktop menu of a turret placeholder, as the barracks menu: availability toggles button
    /// objects, hovering shows unit info, and each turret has its own counter with build progress.
    /// </summary>
    public class TurretMenuViewPC : ContextMenuView, IContextMenuView
    {
        public Button HumanTurretButton;
        public Button AntiAircraftGunButton;

        public Text HumanTurretPriceText;
        public Text AntiAircraftGunPriceText;

        public HoverEvent HumanTurretHover;
        public HoverEvent AntiAircraftGunHover;

        public CanvasGroup HumanTurretPriceCanvas;
        public CanvasGroup AntiAircraftGunPriceCanvas;

        private ImageSwitcher HumanTurretButtonImage;
        private ImageSwitcher AntiAircraftGunButtonImage;

        private MenuItemCounter HumanTurretCounter;
        private MenuItemCounter AntiAircraftGunCounter;

        private ITutorialSingleAction FingerTap;

        protected override void Awake()
        {
            base.Awake();

            HumanTurretButton.onClick.AddListener(() => OnMenuItemClicked(Units.HumanTurret));
            AntiAircraftGunButton.onClick.AddListener(() => OnMenuItemClicked(Units.AntiAircraftGun));

            HumanTurretHover.PointerEnter += () => ShowUnitInfo(Units.HumanTurret);
            HumanTurretHover.PointerExit += () => HideUnitInfo();
            AntiAircraftGunHover.PointerEnter += () => ShowUnitInfo(Units.AntiAircraftGun);
            AntiAircraftGunHover.PointerExit += () => HideUnitInfo();

            // GetComponentInChildren also checks the button itself, so the switcher may sit on the
            // button or on any descendant.
            HumanTurretButtonImage = HumanTurretButton.GetComponentInChildren<ImageSwitcher>();
            AntiAircraftGunButtonImage = AntiAircraftGunButton.GetComponentInChildren<ImageSwitcher>();

            // The info panel is hidden at startup and appears only after a pointer enters a
            // button.
            HideUnitInfo();
        }

        private void Start()
        {
            // Each unit gets its own counter under its button, so several counts can show at once.
            // Until Start has run, ShowItemCount and SetItemProgress would hit a null counter.
            HumanTurretCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            HumanTurretCounter.transform.SetParent(GetButton(Units.HumanTurret).transform, false);
            HumanTurretCounter.Hide();

            AntiAircraftGunCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(Widgets.ItemCounterPC);
            AntiAircraftGunCounter.transform.SetParent(GetButton(Units.AntiAircraftGun).transform, false);
            AntiAircraftGunCounter.Hide();
        }

        public override void SetAvailable(IList<Units> availableUnits)
        {
            // Deactivating a button also hides the counter parented under it.
            var isHumanTurretAvailable = availableUnits.Contains(Units.HumanTurret);
            HumanTurretButton.gameObject.SetActive(isHumanTurretAvailable);

            var isAntiAircraftGunAvailable = availableUnits.Contains(Units.AntiAircraftGun);
            AntiAircraftGunButton.gameObject.SetActive(isAntiAircraftGunAvailable);
        }

        public override void Show(IPriceProvider provider, Vector2 screenPosition)
        {
            // Base Show runs first, then the prices are refreshed for every item, whether
            // available or not.
            base.Show(provider, screenPosition);

            SetMenuItemPrice(Units.HumanTurret, provider.GetPrice(Units.HumanTurret));
            SetMenuItemPrice(Units.AntiAircraftGun, provider.GetPrice(Units.AntiAircraftGun));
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
                case Units.HumanTurret:
                    return HumanTurretButton;

                case Units.AntiAircraftGun:
                    return AntiAircraftGunButton;

                default:
                    throw new NotImplementedException();
            }
        }

        private MenuItemCounter GetMenuItemCounter(Units unitType)
        {
            switch (unitType)
            {
                case Units.HumanTurret:
                    return HumanTurretCounter;

                case Units.AntiAircraftGun:
                    return AntiAircraftGunCounter;

                default:
                    throw new NotImplementedException();
            }
        }

        private Text GetPriceText(Units unitType)
        {
            switch (unitType)
            {
                case Units.HumanTurret:
                    return HumanTurretPriceText;

                case Units.AntiAircraftGun:
                    return AntiAircraftGunPriceText;

                default:
                    throw new NotImplementedException();
            }
        }

        private CanvasGroup GetPriceCanvas(Units unitType)
        {
            switch (unitType)
            {
                case Units.HumanTurret:
                    return HumanTurretPriceCanvas;

                case Units.AntiAircraftGun:
                    return AntiAircraftGunPriceCanvas;

                default:
                    throw new NotImplementedException();
            }
        }

        private ImageSwitcher GetButtonImage(Units unitType)
        {
            switch (unitType)
            {
                case Units.HumanTurret:
                    return HumanTurretButtonImage;

                case Units.AntiAircraftGun:
                    return AntiAircraftGunButtonImage;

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
