/*
 * Holds one text label for a list entry; SetParent keeps the item's world position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	public class ScrollItem : MonoBehaviour
	{
		public Text TextWidget;
		
		public void Initialize(string text)
		{
			TextWidget.text = text;
		}
		
		public void SetParent(Transform parent)
		{
			transform.SetParent(parent);
		}
	}
}
