// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.

namespace Apex.WorldGeometry
{
	/// <summary>
	/// A world axis; used to name the axis a heading ignores.
	/// </summary>
	public enum Axis
	{
		None,
		X,
		Y,
		Z
	}
}
