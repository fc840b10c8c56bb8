// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.WorldGeometry
{
	/// <summary>
	/// Holds the grid of a scene area and its baked cell data.
	/// </summary>
	public class GridComponent : MonoBehaviour
	{
		public Grid grid;
		public CellMatrixData bakedData;

		/// <summary>
		/// Makes the grid, placed at this object, if it is not made yet.
		/// </summary>
		public void EnsureGrid()
		{
			if (grid == null)
			{
				grid = new Grid(new MatrixBounds(transform.position, Vector3.zero));
			}
		}
	}
}
