// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using System;

namespace Apex.Common
{
	/// <summary>
	/// Attribute bits of a unit, compared with an obstacle's exception bits. The game casts its own
	/// flags to it.
	/// </summary>
	[Flags]
	public enum AttributeMask
	{
		None = 0
	}
}
