// Stand-in for the Unity engine (UnityEngine): Canvas and CanvasGroup, which keep their values and draw nothing.
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
	}

	public class CanvasGroup : Component
	{
		float alphaValue = 1f;

		public float alpha
		{
			get { return alphaValue; }
			set { alphaValue = Mathf.Clamp01(value); }
		}

		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
