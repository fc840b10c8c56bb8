// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using Apex.WorldGeometry;
using UnityEngine;

namespace Apex.Steering
{
	/// <summary>
	/// Each frame turns the unit toward the heading its facing provider (the steering component on
	/// the same object) asks for, with the ignored axis left out of the heading.
	/// </summary>
	public class TurnableUnitComponent : MonoBehaviour
	{
		public Axis ignoreAxis = Axis.Y;

		private ITurnUnits _turner;

		protected virtual void Awake()
		{
			_turner = new TransformTurner(transform);
		}

		protected virtual void Update()
		{
			var provider = gameObject.As<IProvideFacingOrientation>();
			if (provider == null)
			{
				return;
			}

			var facing = provider.GetOrientation();
			if (facing == null)
			{
				return;
			}

			var heading = facing.orientation.AdjustAxis(0f, ignoreAxis);
			// A zero heading has no direction to turn to.
			if (heading.sqrMagnitude < 1E-06f)
			{
				return;
			}

			if (_turner == null)
			{
				_turner = new TransformTurner(transform);
			}

			_turner.Turn(heading, facing.turnSpeed);
		}
	}

	/// <summary>
	/// Turns a transform toward a heading at turn speed radians per second; a speed of 0 or less
	/// turns at once.
	/// </summary>
	internal sealed class TransformTurner : ITurnUnits
	{
		private readonly Transform _transform;

		public TransformTurner(Transform transform)
		{
			_transform = transform;
		}

		public void Turn(Vector3 desiredHeading, float desiredTurnSpeed)
		{
			var rotation = Quaternion.LookRotation(desiredHeading, Vector3.up);
			if (desiredTurnSpeed > 0f)
			{
				rotation = Quaternion.RotateTowards(_transform.rotation, rotation, Time.deltaTime * desiredTurnSpeed * Mathf.Rad2Deg);
			}

			_transform.rotation = rotation;
		}
	}
}
