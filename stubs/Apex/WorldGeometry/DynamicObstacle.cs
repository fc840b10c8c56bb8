// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using Apex.Common;

namespace Apex.WorldGeometry
{
	/// <summary>
	/// An obstacle for units whose attributes are not in exceptionsMask. There is no cell grid
	/// here, so its settings are kept and cell updates have nothing to do.
	/// </summary>
	public class DynamicObstacle : DynamicObstacleBase
	{
		/// <summary>
		/// How the covered area follows the object.
		/// </summary>
		public enum Bounding
		{
			Adaptive
		}

		public AttributeMask exceptionsMask;
		public float customSensitivity;
		public Bounding boundingMode;

		/// <summary>
		/// Stamps the obstacle into the grid's cells now.
		/// </summary>
		public void ForcedUpdateCells(Grid grid, bool maxCoverage)
		{
		}
	}
}
