/*
 * Runs the same watcher state machine as the aim watcher, with a fixed slower turn and yaw only.
 * Every look direction is projected onto the horizontal plane before LookRotation. Target and
 * point directions are recomputed each frame from the current position, so the object keeps facing
 * them while it moves. Stop or OnDisable returns to Idle, where Update does nothing.
 */
using Mars.UnitBehaviour;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class DefaultWatcher : MonoBehaviour, IWatcher
    {
        private enum State
        {
            Idle,
            WatchToPoint,
            WatchToTarget,
            WatchInDirection
        }

        /// <summary>
        /// With 5 and a 0.016 s frame, Slerp's t is 0.08, so about 8% of the remaining angle closes
        /// each frame.
        /// </summary>
        private const float TurnSpeed = 5.0f;

        private State CurrentState;
        private Transform Transform;

        private IUnit Target;
        private Vector3 Point;
        private Vector3 ForwardDirection;
        private Vector3 WatchDirection;

        public Quaternion Rotation { get { return transform.rotation; } }

        private void Awake()
        {
            // Caches the transform and registers this component as the watcher of the unit's
            // IBehaviourComponents.
            Transform = transform;
            ForwardDirection = Transform.forward;
            IBehaviourComponents components = gameObject.GetComponentAs<IBehaviourComponents>();
            components.SetWatcher(this);
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            switch (CurrentState) {
                case State.Idle:
                    break;
                case State.WatchToPoint:
                    WatchToPoint();
                    break;
                case State.WatchToTarget:
                    WatchToTarget();
                    break;
                case State.WatchInDirection:
                    WatchInDirection();
                    break;
                default:
                    throw new System.InvalidOperationException();
            }
        }

        public void Stop()
        {
            CurrentState = State.Idle;
        }

        public void WatchInDirection(Vector3 direction)
        {
            WatchDirection = direction;
            CurrentState = State.WatchInDirection;
            ForwardDirection = direction;
        }

        public void WatchToPosition(Vector3 position)
        {
            Point = position;
            CurrentState = State.WatchToPoint;
        }

        public void Watch(IUnit target)
        {
            Target = target;
            CurrentState = State.WatchToTarget;
        }

        private void WatchToTarget()
        {
            // This is recomputed every frame, so a moving target is followed; only its horizontal
            // offset counts after the projection below.
            ForwardDirection = Target.GroundPosition - Transform.position;

            Quaternion r = Quaternion.LookRotation(Vector3.ProjectOnPlane(ForwardDirection, Vector3.up), Vector3.up);
            Transform.rotation = Quaternion.Slerp(Transform.rotation, r, Time.deltaTime * TurnSpeed);
        }

        private void WatchToPoint()
        {
            ForwardDirection = Point - Transform.position;
            Quaternion r = Quaternion.LookRotation(Vector3.ProjectOnPlane(ForwardDirection, Vector3.up), Vector3.up);
            Transform.rotation = Quaternion.Slerp(Transform.rotation, r, Time.deltaTime * TurnSpeed);
        }

        public void WatchInDirection()
        {
            Vector3 vector = Vector3.ProjectOnPlane(WatchDirection, Vector3.up);
            // A direction with no horizontal part, such as (0, 3, 0) or zero, ends as Vector3.zero
            // and is skipped. LookRotation then never gets a zero vector, and the rotation holds
            // where it is.
            vector.y = 0;
            if (vector == Vector3.zero) {
                return;
            }

            Quaternion r = Quaternion.LookRotation(vector, Vector3.up);
            Transform.rotation = Quaternion.Slerp(Transform.rotation, r, Time.deltaTime * TurnSpeed);
        }
    }
}
