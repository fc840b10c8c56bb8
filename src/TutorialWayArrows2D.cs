using Mars.UI;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Arrows on a UI panel that point from the screen centre toward a target of the world. They
	/// stand on that line, held Border units inside the panel's edge while the target is off
	/// screen.
	/// </summary>
	public class TutorialWayArrows2D : MonoBehaviour
	{
		public float Border = 100f;

		RectTransform Panel;
		Transform Target;
		GameCamera GameCamera;

		public void Initialize(RectTransform panel, Transform target)
		{
			Panel = panel;
			Target = target;
			GameCamera = CompositionRoot.GetGameCamera();

			transform.SetParent(panel, false);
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

			// Shrinking the point toward the centre keeps its direction, so the arrows still
			// point at the target.
			var scale = Mathf.Max(Mathf.Max(Mathf.Abs(position.x) / limit.x, Mathf.Abs(position.y) / limit.y), 1f);
			transform.localPosition = position / scale;
			transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(position.y, position.x) * Mathf.Rad2Deg);
		}
	}
}
