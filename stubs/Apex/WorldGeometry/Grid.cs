// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.WorldGeometry
{
	/// <summary>
	/// A grid of cells over an area.
	/// </summary>
	public class Grid
	{
		public Grid(MatrixBounds bounds)
		{
			this.bounds = bounds;
			cellMatrix = new CellMatrix();
		}

		public MatrixBounds bounds { get; private set; }

		public CellMatrix cellMatrix { get; private set; }
	}

	/// <summary>
	/// The area a grid covers: its centre and size.
	/// </summary>
	public struct MatrixBounds
	{
		public MatrixBounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 center;
		public Vector3 size;
	}

	/// <summary>
	/// The cells of a grid. Without terrain to sample there is nothing to compute.
	/// </summary>
	public class CellMatrix
	{
		/// <summary>
		/// Rebuilds the cells from baked data.
		/// </summary>
		public void UpdateForEditor(MatrixBounds bounds, CellMatrixData data)
		{
		}
	}

	/// <summary>
	/// Baked cell data of a grid.
	/// </summary>
	public class CellMatrixData
	{
	}
}
