/*
 * Before the grid is drawn, this rebuilds its editor-time cell matrix from the baked data and
 * makes every dynamic obstacle in the scene mark its cells, so the drawing shows current
 * obstacles.
 */
using UnityEngine;
using Apex.WorldGeometry;

namespace Apex.Debugging
{
    public class DebugGridVisualizer : GridVisualizer
    {
        public DebugGridVisualizer() { }

        protected override void DrawVisualization()
        {
            DynamicObstacle[] obstacles = FindObjectsOfType<DynamicObstacle>();

            var grid = GetComponent<GridComponent>();
            grid.EnsureGrid();
            grid.grid.cellMatrix.UpdateForEditor(grid.grid.bounds, grid.bakedData);

            for (int i = 0; i < obstacles.Length; i++)
            {
                obstacles[i].ForcedUpdateCells(grid.grid, true);
            }

            base.DrawVisualization();
        }
    }
}
