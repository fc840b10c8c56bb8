// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.PathFinding
{
	/// <summary>
	/// A request for a path to a destination.
	/// </summary>
	public interface IPathRequest
	{
		Vector3 to { get; }
	}

	/// <summary>
	/// The request a unit makes when it is sent to a position.
	/// </summary>
	internal sealed class PathRequest : IPathRequest
	{
		public PathRequest(Vector3 to)
		{
			this.to = to;
		}

		public Vector3 to { get; private set; }
	}
}
