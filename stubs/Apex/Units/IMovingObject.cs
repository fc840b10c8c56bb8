// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.

namespace Apex.Units
{
	/// <summary>
	/// Something moving that can be stopped.
	/// </summary>
	public interface IMovingObject
	{
		void Stop();
	}
}
