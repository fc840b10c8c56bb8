/*
 * Each frame, turns this object to face world forward flattened onto its parent's horizontal
 * plane, with the parent's up as its up, and draws debug lines for the directions involved.
 */
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class TurnerFacingWorld : MonoBehaviour
    {
        public TurnerFacingWorld() { }

        void Update()
        {
            Vector3 p0 = transform.parent.InverseTransformDirection(Vector3.forward);
            Debug.DrawLine(transform.position, transform.position + transform.parent.up * 10, Color.red);
            Debug.DrawLine(transform.position, transform.position + Vector3.forward * 10, Color.red);
            Debug.DrawLine(transform.position, transform.position + transform.parent.forward * 10, Color.red);
            // p0 is in parent space, so removing its local up part leaves a direction in the
            // parent's plane; if the parent's up points along world forward, nothing is left to
            // look along.
            Vector3 p1 = Vector3.ProjectOnPlane(p0, Vector3.up);
            Debug.DrawLine(transform.position, transform.position + transform.parent.TransformVector(p1) * 10, Color.white);
            // Converting back to world space gives LookRotation its direction; LookRotation
            // ignores the length, including any parent scale.
            p1 = transform.parent.TransformVector(p1);
            transform.rotation = Quaternion.LookRotation(p1, transform.parent.up);
        }
    }
}
