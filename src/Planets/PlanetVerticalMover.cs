using UnityEngine;

namespace Mars.Planets
{
	/// <summary>
	/// Tilts its object about its local horizontal axis. AngleX is the tilt in degrees, kept within
	/// -180 to 180, the range OrbitMovement.RotateTo brings its targets into.
	/// </summary>
	public class PlanetVerticalMover : MonoBehaviour
	{
		public float AngleX { get; private set; }

		private void Awake()
		{
			// Starts from the pose the scene gives the object.
			AngleX = Mathf.DeltaAngle(0f, transform.localEulerAngles.x);
		}

		public void Rotate(float angle)
		{
			AngleX = Mathf.DeltaAngle(0f, AngleX + angle);
			transform.localRotation = Quaternion.Euler(AngleX, 0f, 0f);
		}
	}
}
