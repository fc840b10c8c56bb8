// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.

namespace Apex.LoadBalancing
{
	/// <summary>
	/// Work that a load balancer runs at intervals. ExecuteUpdate gets the time since the item
	/// last ran (or was added) and may return the next interval; null keeps the usual one.
	/// </summary>
	public interface ILoadBalanced
	{
		bool repeat { get; }

		float? ExecuteUpdate(float deltaTime, float nextInterval);
	}
}
