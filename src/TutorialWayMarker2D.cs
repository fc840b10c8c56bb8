using Mars.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Mars
{
	/// <summary>
	/// A marker on a UI panel over a target of the world. A target off screen is marked at the
	/// panel's edge toward it, Border units inside the edge.
	/// </summary>
	public class TutorialWayMarker2D : MonoBehaviour
	{
		public Image Image;
		public float Border = 50f;

		RectTransform Panel;
		Transform Target;
		GameCamera GameCamera;

		public void Initialize(RectTransform panel, Transform target, Color color)
		{
			Panel = panel;
			Target = target;
			GameCamera = CompositionRoot.GetGameCamera();

			transform.SetParent(panel, false);
			Image.color = color;
			UpdatePosition();
		}

		void LateUpdate()
		{
			if (Target != null)
			{
				UpdatePosition();
			}
		}

		void UpdatePosition()
		{
			var size = Panel.rect.size;
			var position = ViewHelper.WorldToPanelPosition(GameCamera.MainCamera, Target.position, size);
			var limit = size * 0.5f - new Vector2(Border, Border);
			transform.localPosition = new Vector2(
				Mathf.Clamp(position.x, -limit.x, limit.x),
				Mathf.Clamp(position.y, -limit.y, limit.y));
		}
	}
}
