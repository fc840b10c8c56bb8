// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.

namespace Apex.Steering
{
	/// <summary>
	/// Asks for the unit to face a direction; null when it has no request.
	/// </summary>
	public interface IProvideFacingOrientation
	{
		FacingOrientation GetOrientation();
	}
}
