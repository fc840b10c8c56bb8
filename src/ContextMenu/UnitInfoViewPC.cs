/*
 * Shows the localized name and description of a unit's type on a panel, which is activated to show
 * it and deactivated to hide it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mars.ContextMenu
{
    /// <summary>
    /// The panel that names the selected unit and describes it. Hidden, it is inactive.
    /// </summary>
    public class UnitInfoViewPC : MonoBehaviour, IUnitInfoViewPC
    {
        public Text NameText;
        public Text DescriptionText;

        private UnitInfo UnitInfo;

        private void Awake()
        {
            // Show needs this Awake to have run first, since UnitInfo is only created here.
            UnitInfo = new UnitInfo(CompositionRoot.GetLocalization());
        }

        public void Show(IUnit unit)
        {
            NameText.text = UnitInfo.GetName(unit.UnitType);
            DescriptionText.text = UnitInfo.GetDescription(unit.UnitType);
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetParent(Transform parent)
        {
            // With false, the panel keeps its local position, rotation and scale under the new
            // parent instead of its world ones.
            transform.SetParent(parent, false);
        }
    }
}
