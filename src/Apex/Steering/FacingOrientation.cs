/*
 * Holds a facing direction with its priority and turn speed.
 */
using UnityEngine;

namespace Apex.Steering
{
    public class FacingOrientation
    {
        public Vector3 orientation { get; set; }
        public int priority { get; set; }
        public float turnSpeed { get; set; }
    }
}
