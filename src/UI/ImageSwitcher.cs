using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	/// <summary>
	/// Switches the Image on its object between two sprites set in the prefab, such as a menu
	/// button's normal and locked looks.
	/// </summary>
	public class ImageSwitcher : MonoBehaviour
	{
		public Sprite DefaultSprite;
		public Sprite AlternateSprite;

		private Image Image;

		private void Awake()
		{
			Image = GetComponent<Image>();
		}

		public void SetDefaultSprite()
		{
			Image.sprite = DefaultSprite;
		}

		public void SetAlternateSprite()
		{
			Image.sprite = AlternateSprite;
		}
	}
}
