using Apex.WorldGeometry;
using UnityEngine;

namespace Mars
{
	public static class DynamicObstacleExtention
	{
		/// <summary>
		/// An obstacle that updates only on request would mark no cells until asked, so a new one
		/// is stamped into the cells of every grid of the level at once.
		/// </summary>
		public static void InitExtention(this DynamicObstacle obstacle)
		{
			foreach (var grid in Object.FindObjectsOfType<GridComponent>())
			{
				grid.EnsureGrid();
				obstacle.ForcedUpdateCells(grid.grid, true);
			}
		}
	}
}
