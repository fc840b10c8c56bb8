using UnityEngine;

namespace Mars.Planets
{
	/// <summary>
	/// Turns its object about the vertical axis. AngleY is the turn in degrees, kept within -180 to
	/// 180, the range OrbitMovement.RotateTo brings its targets into.
	/// </summary>
	public class PlanetHorizontalMover : MonoBehaviour
	{
		public float AngleY { get; private set; }

		private void Awake()
		{
			// Starts from the pose the scene gives the object.
			AngleY = Mathf.DeltaAngle(0f, transform.localEulerAngles.y);
		}

		public void Rotate(float angle)
		{
			AngleY = Mathf.DeltaAngle(0f, AngleY + angle);
			transform.localRotation = Quaternion.Euler(0f, AngleY, 0f);
		}
	}
}
