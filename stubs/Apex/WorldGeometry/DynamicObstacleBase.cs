// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.WorldGeometry
{
	/// <summary>
	/// Base of the obstacles that mark grid cells as blocked while they are enabled.
	/// </summary>
	public abstract class DynamicObstacleBase : MonoBehaviour
	{
		/// <summary>
		/// When the obstacle updates the cells it covers.
		/// </summary>
		public enum UpdateMode
		{
			OnRequest
		}

		public UpdateMode updateMode;
	}
}
