/*
 * Each marker registers with the MissionMarkers found in its parents, which hides it and appends
 * it to a list. MissionMarkers then cycles through that list in both directions or finds a marker
 * by mission.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mars
{
    public class MissionMarker : MonoBehaviour
    {
        public Missions Mission;

        private void Awake()
        {
            var markers = GetComponentInParent<MissionMarkers>();
            // Needs a MissionMarkers component on this object or on a parent. Registering in Awake
            // fills the list before Start picks the first node.
            markers.RegisterMarker(this);
        }

        public Vector3 GetPivotEulers()
        {
            return transform.parent.rotation.eulerAngles;
        }

        public void SetActive(bool isActive) {
            gameObject.SetActive(isActive);
        }
    }

    public class MissionMarkers : MonoBehaviour
    {
        private LinkedList<MissionMarker> Markers = new LinkedList<MissionMarker>();
        private LinkedListNode<MissionMarker> Node;

        private void Start()
        {
            // The cursor starts at the first registered marker, so Next and Previous need at least
            // one registered marker.
            Node = Markers.First;
        }

        public void RegisterMarker(MissionMarker marker)
        {
            marker.SetActive(false);
            Markers.AddLast(marker);
        }

        public MissionMarker Next()
        {
            // Wraps around: with markers A, B and C and the cursor on C, Next returns A, and
            // Previous on A returns C.
            Node = Node.Next ?? Markers.First;
            return Node.Value;
        }

        public MissionMarker Previous()
        {
            Node = Node.Previous ?? Markers.Last;
            return Node.Value;
        }

        public MissionMarker GetMarker(Missions mission)
        {
            foreach (MissionMarker marker in Markers)
            {
                if (marker.Mission == mission)
                {
                    return marker;
                }
            }
            return null;
        }
    }
}
