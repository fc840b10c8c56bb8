/*
 * Wraps a tooltip panel whose first child Text, found in Awake, displays the message. Show and
 * Hide toggle the panel object itself.
 */
using UnityEngine;

using UnityEngine.UI;

namespace Mars.UI
{
	public class TooltipWindow : MonoBehaviour
	{
		Text MainText;

		void Awake()
		{
			MainText = GetComponentInChildren<Text>();
		}

		public void Initialize(Transform parent)
		{
			// Passing false keeps the local position, rotation and scale, so the window sits
			// relative to the new UI parent.
			transform.SetParent(parent, false);
		}

		public void SetText(string text)
		{
			MainText.text = text;
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
