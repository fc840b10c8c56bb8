// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.Units
{
	/// <summary>
	/// Something that can be sent to a position.
	/// </summary>
	public interface IMovable
	{
		void MoveTo(Vector3 position);
	}
}
