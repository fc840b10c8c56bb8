using UnityEngine;

namespace Mars
{
	/// <summary>
	/// The mission's canvas and its layers, back to front: the world markers, the HUD, tooltips,
	/// dialogs and menus.
	/// </summary>
	public class MissionUIRoot : MonoBehaviour
	{
		public RectTransform WorldPanel;
		public RectTransform HUDPanel;
		public RectTransform TooltipPanel;
		public RectTransform DialogPanel;
		public RectTransform MenuPanel;
	}
}
