// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.Steering
{
	/// <summary>
	/// Turns a unit toward a heading at a turn speed.
	/// </summary>
	public interface ITurnUnits
	{
		void Turn(Vector3 desiredHeading, float desiredTurnSpeed);
	}
}
