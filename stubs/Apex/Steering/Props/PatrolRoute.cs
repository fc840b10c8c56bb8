// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.Steering.Props
{
	/// <summary>
	/// A route of patrol points, in order.
	/// </summary>
	public class PatrolRoute : MonoBehaviour
	{
		public Transform[] patrolPoints = new Transform[0];
	}
}
