// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.Steering
{
	/// <summary>
	/// Moves a unit by a velocity over a time step.
	/// </summary>
	public interface IMoveUnits
	{
		void Move(Vector3 velocity, float deltaTime);
	}

	/// <summary>
	/// Moves the unit by setting its transform's position.
	/// </summary>
	internal sealed class TransformMover : IMoveUnits
	{
		private readonly Transform _transform;

		public TransformMover(Transform transform)
		{
			_transform = transform;
		}

		/// <summary>
		/// Whether a Move with a non-zero velocity came since it was last cleared.
		/// </summary>
		internal bool driven;

		public void Move(Vector3 velocity, float deltaTime)
		{
			if (velocity != Vector3.zero)
			{
				driven = true;
			}

			_transform.position = _transform.position + velocity * deltaTime;
		}
	}
}
