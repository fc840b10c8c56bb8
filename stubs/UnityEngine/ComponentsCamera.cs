// Stand-in for the Unity engine (UnityEngine): a camera with a real perspective projection that renders nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float? aspectValue;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;

		// Width over height of the screen, unless set.
		public float aspect
		{
			get { return aspectValue ?? (float)Screen.width / Screen.height; }
			set { aspectValue = value; }
		}

		// The first enabled camera on an active object tagged "MainCamera", else the first enabled one.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var camera in Object.FindObjectsOfType<Camera>())
				{
					if (!camera.isActiveAndEnabled)
					{
						continue;
					}
					if (camera.gameObject.tag == "MainCamera")
					{
						return camera;
					}
					if ((object)first == null)
					{
						first = camera;
					}
				}
				return first;
			}
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			var local = ViewDirection(position.x, position.y);
			var rotation = transform.rotation;
			var origin = transform.position + rotation * (local * nearClipPlane);
			return new Ray(origin, (rotation * local).normalized);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewport(position));
		}

		// position.z is the distance in front of the camera, along its forward axis.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var local = ViewDirection(position.x, position.y) * position.z;
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewport(position));
		}

		// z of the result is the distance in front of the camera, along its forward axis.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			var halfHeight = HalfHeight();
			var halfWidth = halfHeight * aspect;
			return new Vector3(
				(local.x / (local.z * halfWidth) + 1f) * 0.5f,
				(local.y / (local.z * halfHeight) + 1f) * 0.5f,
				local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var viewport = WorldToViewportPoint(position);
			return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
		}

		// The direction, in the camera's space, through a viewport point, with a z of 1.
		Vector3 ViewDirection(float x, float y)
		{
			var halfHeight = HalfHeight();
			var halfWidth = halfHeight * aspect;
			return new Vector3((x * 2f - 1f) * halfWidth, (y * 2f - 1f) * halfHeight, 1f);
		}

		float HalfHeight()
		{
			return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		static Vector3 ScreenToViewport(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}
}
