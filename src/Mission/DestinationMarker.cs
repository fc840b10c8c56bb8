/*
 * Marks a point in the scene for mission scripts. It exposes its position and a detection radius,
 * and on demand shows a pooled animated marker there. Show needs Awake to have run first, and Hide
 * needs an earlier Show.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars.Mission
{
    public class DestinationMarker : MonoBehaviour, IPointMarker
    {
        private AnimatedDestinationMarker MarkerTarget;
        private IResourceManager ResourceManager;

        public float Scale = 6f;
        public float FDetectRadius = 1f;


        void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
        }

        public Vector3 Position
        {
            get
            {
                return transform.position;
            }
        }

        public float DetectRadius
        {
            get
            {
                return FDetectRadius;
            }
        }

        public void Show()
        {
            // Each call takes a marker from the pool and overwrites MarkerTarget. The marker is
            // placed 0.1 units above this point and scaled by Scale.
            MarkerTarget = ResourceManager.GetFromPool<Markers, AnimatedDestinationMarker>(Markers.DestinationMarker);
            MarkerTarget.transform.SetParent(transform, false);
            MarkerTarget.transform.position = transform.position + new Vector3(0, 0.1f, 0);
            MarkerTarget.SetScale(Scale);
        }

        public void Hide()
        {
            MarkerTarget.gameObject.SetActive(false);
        }

        /// <summary>
        /// Draws the detection radius in the editor scene view.
        /// </summary>
        void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, DetectRadius);
        }
    }
}
