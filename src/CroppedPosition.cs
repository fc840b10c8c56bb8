/*
 * Carries a Vector3 position and an IsCropped flag; as a struct it is copied on assignment.
 */
using Mars.Mission;
using UnityEngine;

namespace Mars
{
    public struct CroppedPosition
    {
        public Vector3 Position;
		public bool IsCropped;
	}
}
