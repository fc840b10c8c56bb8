using System;
using Evtebex.Utils;
using Mars.UI;
using UnityEngine;

namespace Mars.ContextMenu
{
    /// <summary>
    /// Sits on a building that opens a context menu. It makes the building's menu view in the
    /// mission's dialog panel, hidden, and joins the two: each menu event calls the view method with
    /// the same arguments, and the view's clicks go back to the menu. The view is made on Awake, so
    /// it has started before the building can be clicked.
    /// </summary>
    public class ContextMenuPresenter : MonoBehaviour
    {
        private IContextMenu Menu;
        private IContextMenuView View;

        private void Awake()
        {
            Menu = this.GetComponentAs<IContextMenu>();
            var unit = this.GetComponentAs<IUnit>();

            View = CompositionRoot.GetResourceManager().CreatePrefabInstance<Views, IContextMenuView>(GetViewPrefab(unit.UnitType));
            View.SetParent(CompositionRoot.GetMissionUIRoot().DialogPanel);
            View.Hide();

            // ItemCountHiding has no counterpart in the view.
            Menu.MenuShowing += View.Show;
            Menu.MenuHiding += View.Hide;
            Menu.LockStatusUpdated += View.UpdateLockStatus;
            Menu.AvailableStatusUpdated += View.SetAvailable;
            Menu.FingerTapShowing += View.ShowFingerTap;
            Menu.FingerTapHiding += View.HideFingerTap;
            Menu.ItemCountShowing += View.ShowItemCount;
            // The touch Kazarma menu shows no build progress: its SetItemProgress is not implemented.
            if (!(View is KazarmaMenuView))
                Menu.ItemProgressUpdated += View.SetItemProgress;

            View.MenuItemClicked += Menu.OnMenuItemClick;
            View.SpaceAreaClicked += Menu.OnSpaceAreaClick;
        }

        private static Views GetViewPrefab(Units unitType)
        {
            switch (unitType) {
                case Units.Kazarma:
                    return CompositionRoot.GetPlatform() is AndroidPlatform ? Views.KazarmaMenuView : Views.KazarmaMenuViewPC;

                case Units.Factory:
                    return Views.FactoryMenuViewPC;

                case Units.BuildingPlaceholder:
                    return Views.BuildingMenuViewPC;

                case Units.TurretPlaceholder:
                    return Views.TurretMenuViewPC;

                default:
                    throw new NotImplementedException();
            }
        }
    }
}
