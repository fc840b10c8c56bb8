using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	/// <summary>
	/// The badge on a menu button: how many units of its type are queued, and the build progress
	/// of the one in production. It is pooled, so Hide makes it transparent instead of
	/// deactivating it; an inactive counter would go back to the pool and be handed out again.
	/// </summary>
	public class MenuItemCounter : MonoBehaviour
	{
		public Text CountText;
		public Image ProgressImage;

		private CanvasGroup CanvasGroup;

		private void Awake()
		{
			CanvasGroup = GetComponent<CanvasGroup>();
		}

		/// <summary>
		/// The position is local to the counter's parent.
		/// </summary>
		public void Show(Vector3 position)
		{
			transform.localPosition = position;
			CanvasGroup.alpha = 1f;
		}

		public void Hide()
		{
			CanvasGroup.alpha = 0f;
		}

		public void SetCount(int count)
		{
			CountText.text = count.ToString();
		}

		/// <summary>
		/// Takes 0..1 and fills the progress image that far.
		/// </summary>
		public void SetProgress(float value)
		{
			ProgressImage.fillAmount = value;
		}
	}
}
