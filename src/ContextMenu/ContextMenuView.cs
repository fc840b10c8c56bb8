using System;
using System.Collections.Generic;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.ContextMenu
{
    /// <summary>
    /// Base of the desktop context menus. It places and hides the menu, reports its opening and
    /// closing through the context menu mediator, raises the click events, turns lock status into
    /// LockMenuItem and UnlockMenuItem, and shows the name and description of a hovered menu item's
    /// unit in its info panel. The subclass lays out its own items.
    /// </summary>
    public abstract class ContextMenuView : MonoBehaviour, IContextMenuView
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers never
        /// throws.
        /// </summary>
        public event Action<Units> MenuItemClicked = unitType => {};
        public event Action SpaceAreaClicked = () => {};

        /// <summary>
        /// The menu's empty background; a click on it closes the menu.
        /// </summary>
        public Button SpaceAreaButton;

        public RectTransform UnitInfoPanel;
        public Text UnitNameText;
        public Text UnitDescriptionText;

        protected IResourceManager ResourceManager;

        private RectTransform RectTransform;
        private IContextMenuMediator ContextMenuMediator;
        private UnitInfo UnitInfo;

        protected virtual void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
            ContextMenuMediator = CompositionRoot.GetContextMenuMediator();
            UnitInfo = new UnitInfo(CompositionRoot.GetLocalization());
            RectTransform = GetComponent<RectTransform>();

            SpaceAreaButton.onClick.AddListener(() => SpaceAreaClicked());
        }

        public void SetParent(Transform parent)
        {
            RectTransform.SetParent(parent, false);
        }

        public abstract void SetAvailable(IList<Units> availableUnits);

        /// <summary>
        /// True unlocks the item and false locks it.
        /// </summary>
        public void UpdateLockStatus(Units unitType, bool status)
        {
            if (status) {
                UnlockMenuItem(unitType);
            }
            else {
                LockMenuItem(unitType);
            }
        }

        /// <summary>
        /// The menu is moved far off screen rather than deactivated, as the touch menu does, so it
        /// keeps running and its Start has set up its items before it is first shown.
        /// </summary>
        public void Hide()
        {
            HideUnitInfo();
            RectTransform.position = new Vector3(0f, 5000f, 0f);
            ContextMenuMediator.RaiseMenuHiding();
        }

        /// <summary>
        /// The position is in the parent panel's space.
        /// </summary>
        public virtual void Show(IPriceProvider provider, Vector2 screenPosition)
        {
            RectTransform.anchoredPosition = screenPosition;
            ContextMenuMediator.RaiseMenuShowing(screenPosition);
        }

        public abstract void ShowFingerTap(Units unitType);

        public abstract void HideFingerTap();

        public abstract void ShowItemCount(Units unitType, int count);

        public abstract void SetItemProgress(Units unitType, float value);

        protected abstract void LockMenuItem(Units unitType);

        protected abstract void UnlockMenuItem(Units unitType);

        protected void OnMenuItemClicked(Units unitType)
        {
            MenuItemClicked(unitType);
        }

        protected void ShowUnitInfo(Units unitType)
        {
            UnitNameText.text = UnitInfo.GetName(unitType);
            UnitDescriptionText.text = UnitInfo.GetDescription(unitType);
            UnitInfoPanel.gameObject.SetActive(true);
        }

        protected void HideUnitInfo()
        {
            UnitInfoPanel.gameObject.SetActive(false);
        }
    }
}
