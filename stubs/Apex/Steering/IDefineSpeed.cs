// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.

namespace Apex.Steering
{
	/// <summary>
	/// The speeds a unit moves at: the slowest one while moving, and the one it moves at now.
	/// </summary>
	public interface IDefineSpeed
	{
		float minimumSpeed { get; }

		float maximumSpeed { get; }
	}
}
