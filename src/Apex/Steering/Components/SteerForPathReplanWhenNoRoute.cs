/*
 * Retries a path request that found no route, up to maxRetries times, each scheduled on the
 * default load balancer after retryDelay.
 */
using Apex.LoadBalancing;
using Apex.PathFinding;
using UnityEngine;

namespace Apex.Steering.Components
{
    [AddComponentMenu("Apex/Navigation/Steering/Steer for Path Processing/Replan when no Route")]
    public class SteerForPathReplanWhenNoRoute : SteerForPathResultProcessorComponent
    {
        /// <summary>
        /// Counts consecutive no-route retries and is shared across all results this component
        /// handles.
        /// </summary>
        private int _retries = 0;
        public float retryDelay = 0.1f;
        public int maxRetries = 3;

        public override bool HandleResult(PathResult result, SteerForPathComponent steerer)
        {
            if (result.status == PathingStatus.NoRouteExists)
            {
                var request = result.originalRequest;
                if (_retries < maxRetries)
                {
                    ++_retries;
                    IssueRequest(request, steerer);
                    return true;
                }
            }

            // With maxRetries 3, the fourth consecutive no-route result lands here, resetting the
            // count and returning false.
            _retries = 0;
            return false;
        }

        private void IssueRequest(IPathRequest request, SteerForPathComponent steerer)
        {
            var action = new OneTimeAction(ignored => steerer.RequestPath(request));

            LoadBalancer.defaultBalancer.Add(action, retryDelay, true);
        }
    }
}
