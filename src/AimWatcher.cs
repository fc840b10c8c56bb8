/*
 * Turns this object toward a unit, a point or a direction, a little each frame. Watch,
 * WatchToPosition and WatchInDirection store the goal and pick a state. Update then runs the
 * matching private turning method until Stop or OnDisable sets Idle. Each turn slerps the current
 * rotation toward a look rotation by Time.deltaTime * TurnSpeed.
 */
using Mars.UnitBehaviour;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
    public class AimWatcher : MonoBehaviour, IWatcher
    {
        private enum State
        {
            Idle,
            WatchToPoint,
            WatchToTarget,
            WatchInDirection
        }

        /// <summary>
        /// This is the fraction of the remaining angle closed per second: with 20 and a 0.016 s
        /// frame, t = 0.32, so about a third of the gap closes each frame. Slerp clamps t at 1 on
        /// long frames.
        /// </summary>
        public float TurnSpeed = 20.0f;

        private State CurrentState;
        private Transform Transform;

        private IUnit Target;
        private Vector3 Point;
        private Vector3 ForwardDirection;
        private Vector3 WatchDirection;

        public Quaternion Rotation { get { return transform.rotation; } }

        private void Awake()
        {
            // Caches the transform and registers this component as the unit's watcher with the
            // IBehaviourComponents on the same object.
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
                    // Cannot be reached for the four defined states; it only catches an enum value
                    // cast from outside them.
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

            ForwardDirection = direction - Transform.position;
        }

        public void WatchToPosition(Vector3 position)
        {
            Point = position;
            CurrentState = State.WatchToPoint;
            // The direction is computed once here, so WatchToPoint keeps turning toward where the
            // point lay from this position even after the object moves.
            ForwardDirection = Point - Transform.position;
        }

        public void Watch(IUnit target)
        {
            Target = target;
            CurrentState = State.WatchToTarget;
            ForwardDirection = Target.GetDefaultAimPoint() - Transform.position;
        }

        private void WatchToTarget()
        {
            // The target's ground position is read live and the vector is not flattened, so height
            // differences tilt the look rotation.
            Vector3 correct = (Target.GroundPosition - Transform.position);
            Quaternion r = Quaternion.LookRotation(correct, Vector3.up);
            Transform.rotation = Quaternion.Slerp(Transform.rotation, r, Time.deltaTime * TurnSpeed);
            
        }

        private void WatchToPoint()
        {
            Vector3 correct = ForwardDirection;
            Quaternion r = Quaternion.LookRotation(Vector3.ProjectOnPlane(correct, Vector3.up), Vector3.up);
            Transform.rotation = Quaternion.Slerp(Transform.rotation, r, Time.deltaTime * TurnSpeed);
        }

        public void WatchInDirection()
        {
            Quaternion r = Quaternion.LookRotation(Vector3.ProjectOnPlane(WatchDirection, Vector3.up), Vector3.up);
            Transform.rotation = Quaternion.Slerp(Transform.rotation, r, Time.deltaTime * TurnSpeed);
        }
    }
}
