// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.

namespace Apex.PathFinding
{
	/// <summary>
	/// The outcome of a path request.
	/// </summary>
	public enum PathingStatus
	{
		Complete,
		NoRouteExists
	}

	/// <summary>
	/// The answer to a path request: its status and the request it answers.
	/// </summary>
	public class PathResult
	{
		public PathResult(PathingStatus status, IPathRequest originalRequest)
		{
			this.status = status;
			this.originalRequest = originalRequest;
		}

		public PathingStatus status { get; private set; }

		public IPathRequest originalRequest { get; private set; }
	}
}
