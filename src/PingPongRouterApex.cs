/*
 * Turns an Apex patrol route into ping-pong routes. Awake registers the component with the
 * IRouterCollection on this object, and Start disables it when the route is missing or has fewer
 * than two points. CreateRoute builds a new PingPongRoute from the patrol points' world positions
 * on each call, so routes never share progress.
 */
using Apex.Steering.Props;
using Evtebex.Collections;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
	public class PingPongRouterApex : MonoBehaviour, IRouter
	{
		public PatrolRoute ApexRoute;

		private void Awake()
		{
			var collection = gameObject.GetComponentAs<IRouterCollection>();
			collection.Add(this);
		}

		private void Start()
		{
			if (ApexRoute == null || ApexRoute.patrolPoints.Length < 2)
			{
				Debug.LogWarning("A patrol route with at least two points is required to patrol.");
				enabled = false;
				return;
			}

			CurrentPointIndex = -1;
		}

		public IRoute CreateRoute()
		{
			var route = new PingPongRoute();
			for (var i = 0; i < ApexRoute.patrolPoints.Length; i++)
			{
				var point = ApexRoute.patrolPoints[i].transform.position;
				route.AddPoint(point);
			}

			return route;
		}
		
		private bool Reversed;

		private int CurrentPointIndex;
	}
}
