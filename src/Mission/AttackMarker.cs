/*
 * Marks a point with a detection radius for the point-marker interface. Show takes an
 * AnimatedDestinationMarker from the resource pool under the AttackMarker key, parents it here,
 * lifts it 0.1 above this position and scales it by Scale. Hide deactivates that instance, so Show
 * must run first.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Mission
{
    public class AttackMarker : MonoBehaviour, IPointMarker
    {
        public float Scale = 6;
        public float FDetectRadius = 1;

        AnimatedDestinationMarker MarkerTarget;
        IResourceManager ResourceManager;
        
        void Awake()
        {
            ResourceManager = CompositionRoot.GetResourceManager();
        }

        public Vector3 Position
        {
            get { return transform.position; }
        }

        public float DetectRadius
        {
            get { return FDetectRadius; }
        }

        public void Show()
        {
            MarkerTarget = ResourceManager.GetFromPool<Markers, AnimatedDestinationMarker>(Markers.AttackMarker);
            MarkerTarget.transform.SetParent(transform, false);
            // Offset keeps the marker just above the ground at this position.
            MarkerTarget.transform.position = transform.position + new Vector3(0, 0.1f, 0);
            MarkerTarget.SetScale(Scale);
        }

        public void Hide()
        {
            MarkerTarget.gameObject.SetActive(false);
        }

        /// <summary>
        /// Editor-only view of DetectRadius as a blue wire sphere.
        /// </summary>
        void OnDrawGizmos()
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(transform.position, DetectRadius);
        }

    }
}
