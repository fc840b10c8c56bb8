using System.Collections.Generic;
using Evtebex.Collections;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Unit moves on route points. When the last one is reached, the path is just performed in reverse order.
	/// </summary>
	public class PingPongRoute: Route
	{
		public PingPongRoute()
			: base()
		{
			// Starts at -1 so the first call returns index 0.
			CurrentIndex = -1;
		}

		/// <summary>
		/// Points A, B, C come out as A, B, C, B, A, B... Needs at least two points.
		/// </summary>
		public override bool GetNextPoint(out Vector3 point)
		{
			if (!Reversed && CurrentIndex == Points.Count - 1)
			{
				Reversed = true;
			}

			if (Reversed && CurrentIndex == 0)
			{
				Reversed = false;
			}

			CurrentIndex += Reversed ? -1 : 1;

			point = Points[CurrentIndex];

			return true;
		}

		public void AddPoint(Vector3 point)
		{
			Points.Add(point);
		}

		public override void Reset()
		{
			CurrentIndex = -1;
			Reversed = false;
		}

		private bool Reversed;

		private IList<Vector3> Points = new ZeroList<Vector3>();
		
		private int CurrentIndex;
	}
}
