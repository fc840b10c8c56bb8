using UnityEngine;

namespace Mars
{
	/// <summary>
	/// A tapping finger (or clicking mouse) hint. Show(position) places it at a world position;
	/// Show() shows it where it stands, as the 2D variant placed by its parent does.
	/// </summary>
	public class TutorialFingerTap : MonoBehaviour, ITutorialSingleAction
	{
		public void Show(Vector3 position)
		{
			transform.position = position;
			Show();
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
