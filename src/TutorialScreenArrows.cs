using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Arrows at the screen edges that hint at moving the camera; the view only hides them.
	/// </summary>
	public class TutorialScreenArrows : MonoBehaviour
	{
	}
}
