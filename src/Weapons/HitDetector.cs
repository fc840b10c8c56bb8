/*
 * Catches fast projectiles that would otherwise pass through a target between frames. Reset
 * records the starting point and builds a mask for the layer of the side opposing the owner. Each
 * RayCast call then casts along the segment from the last recorded point to the current one and
 * moves the recorded point forward. This means each call tests only the distance covered since the
 * previous call.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Weapons
{
    public class HitDetector
    {
        private int BodyMask;
        private Transform Transform;
        private Vector3 PreviousFramPosition;

        public HitDetector(Transform transform)
        {
            Transform = transform;
        }

        public void Reset(Fractions ownerFraction)
        {
            PreviousFramPosition = Transform.position;
            var object_fraction_Bits = ownerFraction == Fractions.Player ? (int)Layers.Enemy_Fraction : (int)Layers.Player_Fraction;
            // The mask holds a single bit, so the ray can strike only colliders on the opposing
            // fraction's layer.
            BodyMask = (1 << object_fraction_Bits);
        }

        public IUnit RayCast(out RaycastHit hit)
        {
            IUnit target = null;
            var distance = Vector3.Magnitude(Transform.position - PreviousFramPosition);
            var ray = new Ray(PreviousFramPosition, Transform.position - PreviousFramPosition);
            if (Physics.Raycast(ray, out hit, distance, BodyMask))
            {
                // A collider is reported only if its object resolves to an IUnit; otherwise null
                // is returned, even though hit is filled.
                target = hit.collider.gameObject.GetComponentAs<IUnit>();
            }
            // The recorded point moves forward whether or not anything was hit, so segments never
            // overlap.
            PreviousFramPosition = Transform.position;
            return target;
        }
    }
}
