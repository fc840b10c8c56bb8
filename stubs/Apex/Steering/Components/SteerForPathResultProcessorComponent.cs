// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using Apex.PathFinding;
using UnityEngine;

namespace Apex.Steering.Components
{
	/// <summary>
	/// Gets each path result first; returning true means it has dealt with the result.
	/// </summary>
	public abstract class SteerForPathResultProcessorComponent : MonoBehaviour
	{
		public abstract bool HandleResult(PathResult result, SteerForPathComponent steerer);
	}
}
