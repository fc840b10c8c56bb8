/*
 * Shows a context menu with up to three unit-purchase buttons (Marine, Bazooka, Mortar) at a
 * screen position, lays out whichever are available on fixed pivot spots, and reports button
 * clicks through MenuItemClicked. Awake caches each button's parent RectTransform and
 * ImageSwitcher and hooks its click listener. Start pulls a single item counter widget from the
 * pool, so it must run before ShowItemCount or HideItemCount. Every per-unit operation goes
 * through a switch helper that maps a Units value to the matching field. Hiding moves the menu far
 * off screen rather than deactivating it, and Show scales it in from zero.
 */
using System;
using System.Collections.Generic;
using DaikonForge.Tween;
using Mars.UI;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.ContextMenu
{
    public class KazarmaMenuView : MonoBehaviour, IContextMenuView
    {
        /// <summary>
        /// Length in seconds of the scale-in tween that Show plays from zero to full size.
        /// </summary>
        private const float ShowDuration = 0.15f;

        /// <summary>
        /// Both events start with an empty handler, so they can be invoked without a null check
        /// even when nobody subscribed.
        /// </summary>
        public event Action<Units> MenuItemClicked = unitType => { };
        public event Action SpaceAreaClicked = () => { };

        private RectTransform RectTransform;

        /// <summary>
        /// Placeholder transforms whose anchoredPosition SetAvailable copies onto the available
        /// buttons: one spot for a single button, two for a pair, three for all.
        /// </summary>
        public RectTransform SinglePivot;
        public RectTransform DoublePivot1;
        public RectTransform DoublePivot2;
        public RectTransform TriplePivot1;
        public RectTransform TriplePivot2;
        public RectTransform TriplePivot3;

        public Button MarineButton;
        public Button BazookaButton;
        public Button MortarButton;

        public Text MarinePriceTxt;
        public Text BazookaPriceTxt;
        public Text MortarPriceTxt;

        public ImageSwitcher MarinePriceImage;
        public ImageSwitcher BazookaPriceImage;
        public ImageSwitcher MortarPriceImage;

        /// <summary>
        /// Found on each button in Awake; they swap between default and alternate (locked) sprites.
        /// </summary>
        private ImageSwitcher MarineButtonImage;
        private ImageSwitcher BazookaButtonImage;
        private ImageSwitcher MortarButtonImage;

        /// <summary>
        /// Parents of the buttons; SetAvailable moves these rather than the buttons themselves, so
        /// whatever sits under each parent moves with its button.
        /// </summary>
        private RectTransform MarineRectTransform;
        private RectTransform BazookaRectTransform;
        private RectTransform MortarRectTransform;

        /// <summary>
        /// Holds the last tutorial widget taken from the pool by ShowFingerTap; HideFingerTap hides
        /// that one, so it must follow a ShowFingerTap call.
        /// </summary>
        private TutorialFingerTap2D FingerTap;
        /// <summary>
        /// One counter shared by all three buttons; ShowItemCount reparents it to whichever button
        /// is asked for.
        /// </summary>
        private MenuItemCounter MenuItemCounter;
        private IResourceManager ResourceManager;

        private void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
            RectTransform = GetComponent<RectTransform>();

            MarineRectTransform = MarineButton.transform.parent.GetComponent<RectTransform>();
            BazookaRectTransform = BazookaButton.transform.parent.GetComponent<RectTransform>();
            MortarRectTransform = MortarButton.transform.parent.GetComponent<RectTransform>();

            MarineButtonImage = MarineButton.GetComponent<ImageSwitcher>();
            BazookaButtonImage = BazookaButton.GetComponent<ImageSwitcher>();
            MortarButtonImage = MortarButton.GetComponent<ImageSwitcher>();

            // Each listener closes over its own unit value, so a click raises MenuItemClicked with
            // Marine, Bazooka or Mortar respectively.
            MarineButton.onClick.AddListener(() => OnMenuItemClicked(Units.Marine));
            BazookaButton.onClick.AddListener(() => OnMenuItemClicked(Units.Bazooka));
            MortarButton.onClick.AddListener(() => OnMenuItemClicked(Units.Mortar));
        }

        private void Start()
        {
            // Taken in Start, after Awake has set ResourceManager; it is parented with
            // worldPositionStays false so it keeps its local layout, then hidden until
            // ShowItemCount.
            MenuItemCounter = ResourceManager.GetFromPool<Widgets, MenuItemCounter>(global::Mars.UI.Widgets.ItemCounter);
            MenuItemCounter.transform.SetParent(this.transform, false);
            MenuItemCounter.Hide();
        }

        public void SetMenuItemPrice(Units unitType, int price)
        {
            GetPriceTxt(unitType).text = price.ToString();
        }

        public void LockMenuItem(Units unitType)
        {
            // Clearing the pressed trigger stops the press animation on a locked item, but the
            // button stays clickable, so MenuItemClicked still fires for it.
            GetButton(unitType).animationTriggers.pressedTrigger = string.Empty;
            GetButtonImage(unitType).SetAlternateSprite();
            GetPriceTxt(unitType).color = Palette.LightGray;
            GetPriceImage(unitType).SetAlternateSprite();
        }

        public void UnlockMenuItem(Units unitType)
        {
            // Restores the trigger name that LockMenuItem cleared.
            GetButton(unitType).animationTriggers.pressedTrigger = "Pressed";
            GetButtonImage(unitType).SetDefaultSprite();
            GetPriceTxt(unitType).color = Color.white;
            GetPriceImage(unitType).SetDefaultSprite();
        }

        public void Hide()
        {
            // Parks the menu 5000 units above the origin instead of deactivating it; Show puts it
            // back by setting anchoredPosition.
            RectTransform.position = new Vector3(0f, 5000f, 0f);
        }

        public void SetParent(Transform parent)
        {
            RectTransform.SetParent(parent, false);
        }

        public void Show(IPriceProvider provider, Vector2 screenPosition)
        {
            RectTransform.anchoredPosition = screenPosition;

            // Prices are re-read from the provider on every Show, so they reflect the provider's
            // current values.
            SetMenuItemPrice(Units.Marine, provider.GetPrice(Units.Marine));
            SetMenuItemPrice(Units.Bazooka, provider.GetPrice(Units.Bazooka));
            SetMenuItemPrice(Units.Mortar, provider.GetPrice(Units.Mortar));

            gameObject.SetActive(true);

            // Scales from zero to one over ShowDuration with EaseOutCirc, so the menu pops in fast
            // and then settles; auto-cleanup is enabled on the tween.
            transform.TweenScale()
                .SetAutoCleanup(true)
                .SetEasing(TweenEasingFunctions.EaseOutCirc)
                .SetStartValue(Vector3.zero)
                .SetEndValue(Vector3.one)
                .SetDuration(ShowDuration)
                .Play();
        }

        public void UpdateLockStatus(Units unitType, bool status)
        {
            // False locks the item and true unlocks it; for example,
            // UpdateLockStatus(Units.Mortar, false) greys out Mortar's price and swaps its
            // sprites.
            if (status == false)
            {
                LockMenuItem(unitType);
            }
            if (status == true)
            {
                UnlockMenuItem(unitType);
            }
        }

        public void ShowFingerTap(Units unitType)
        {
            var button = GetButton(unitType).GetComponent<RectTransform>();

            // Each call takes a fresh widget from the pool and overwrites FingerTap. The widget is
            // parented to the button's parent and given the button's localPosition, so it sits
            // over the button.
            FingerTap = ResourceManager.GetFromPool<Widgets, TutorialFingerTap2D>(Widgets.TutorialFingerTap2D);
            FingerTap.transform.SetParent(button.parent, false);
            FingerTap.transform.localPosition = button.localPosition;
            FingerTap.Show();
        }

        public void HideFingerTap()
        {
            FingerTap.Hide();
        }

        public void ShowItemCount(Units unitType, int count)
        {
            // Moving the single counter to this button means only one button shows a count at a
            // time; a later call for another unit moves it away.
            var button = GetButton(unitType).transform;
            MenuItemCounter.transform.SetParent(button, false);
            
            // This is the local offset (115, 115, 0) from the button's pivot, which places the
            // counter up and to the right.
            var position = Vector3.zero + new Vector3(115f, 115f, 0f);
            MenuItemCounter.Show(position);
            MenuItemCounter.SetCount(count);
        }

        public void SetItemProgress(Units unitType, float value)
        {
            throw new NotImplementedException();
        }

        public void HideItemCount()
        {
            MenuItemCounter.Hide();
        }

        private void OnMenuItemClicked(Units unitType)
        {
            MenuItemClicked(unitType);
        }

        private Button GetButton(Units unitType)
        {
            // Only the three menu units are mapped; any other Units value throws
            // NotImplementedException, as it does in the other lookup helpers below.
            switch (unitType)
            {
                case Units.Marine:
                    return MarineButton;

                case Units.Bazooka:
                    return BazookaButton;

                case Units.Mortar:
                    return MortarButton;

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

        private Text GetPriceTxt(Units unitType)
        {
            switch (unitType)
            {
                case Units.Marine:
                    return MarinePriceTxt;

                case Units.Bazooka:
                    return BazookaPriceTxt;

                case Units.Mortar:
                    return MortarPriceTxt;

                default:
                    throw new NotImplementedException();
            }
        }

        private ImageSwitcher GetPriceImage(Units unitType)
        {
            switch (unitType)
            {
                case Units.Marine:
                    return MarinePriceImage;

                case Units.Bazooka:
                    return BazookaPriceImage;

                case Units.Mortar:
                    return MortarPriceImage;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Rebuilt on every SetAvailable call; its order decides which button gets which pivot.
        /// </summary>
        private List<RectTransform> AvailableMenuButtons = new List<RectTransform>();

        private void SetButtonPivot(RectTransform button, RectTransform pivot)
        {
            // Copies only anchoredPosition, which is relative to each transform's own parent and
            // anchors, so button parents and pivots need matching layout for the spots to line up.
            button.anchoredPosition = pivot.anchoredPosition;
        }

        public void SetAvailable(IList<Units> availableUnits)
        {
            // first move all buttons away
            AvailableMenuButtons.Clear();
            // Unavailable buttons stay parked off screen, so with an empty list nothing is placed
            // and all three remain hidden.
            var offset = new Vector2(0f, 5000f);
            MarineRectTransform.anchoredPosition = offset;
            BazookaRectTransform.anchoredPosition = offset;
            MortarRectTransform.anchoredPosition = offset;

            // Buttons are collected in Marine, Mortar, Bazooka order regardless of input order,
            // and duplicates have no effect because only Contains is checked. For example,
            // {Bazooka, Marine} gives [Marine, Bazooka], which puts Marine on DoublePivot1 and
            // Bazooka on DoublePivot2.
            if (availableUnits.Contains(Units.Marine))
            {
                AvailableMenuButtons.Add(MarineRectTransform);
            }
            if (availableUnits.Contains(Units.Mortar))
            {
                AvailableMenuButtons.Add(MortarRectTransform);
            }
            if (availableUnits.Contains(Units.Bazooka))
            {
                AvailableMenuButtons.Add(BazookaRectTransform);
            }
            
            if (AvailableMenuButtons.Count == 1)
            {
                SetButtonPivot(AvailableMenuButtons[0], SinglePivot);
            }
            if (AvailableMenuButtons.Count == 2)
            {
                SetButtonPivot(AvailableMenuButtons[0], DoublePivot1);
                SetButtonPivot(AvailableMenuButtons[1], DoublePivot2);
            }
            if (AvailableMenuButtons.Count == 3)
            {
                SetButtonPivot(AvailableMenuButtons[0], TriplePivot1);
                SetButtonPivot(AvailableMenuButtons[1], TriplePivot2);
                SetButtonPivot(AvailableMenuButtons[2], TriplePivot3);
            }
        }
    }
}
