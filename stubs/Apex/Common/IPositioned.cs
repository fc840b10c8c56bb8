// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.Common
{
	/// <summary>
	/// Something with a world position.
	/// </summary>
	public interface IPositioned
	{
		Vector3 position { get; }
	}
}
