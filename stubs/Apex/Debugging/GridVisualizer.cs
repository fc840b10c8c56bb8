// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using UnityEngine;

namespace Apex.Debugging
{
	/// <summary>
	/// Draws the grid of its object in the scene view. Nothing is drawn here.
	/// </summary>
	public class GridVisualizer : MonoBehaviour
	{
		protected virtual void OnDrawGizmos()
		{
			DrawVisualization();
		}

		protected virtual void DrawVisualization()
		{
		}
	}
}
