using UnityEngine;

namespace Mars
{
    /// <summary>
    /// Aims at the unit's own transform when it has no aim point of its own.
    /// </summary>
    public class AimPointMockup : IAimPoint
    {
        private readonly Transform Transform;

        public AimPointMockup(Transform transform)
        {
            Transform = transform;
        }

        public Vector3 Position
        {
            get { return Transform.position; }
        }
    }
}
