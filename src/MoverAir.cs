/*
 * Moves a flying unit on a fixed horizontal plane. Awake registers the mover with the unit's mover
 * system, or with its behaviour components if there is none, reads speed and attack radius, and
 * lifts the rigidbody to the flight height. Follow, Move and Stop only set a target, and each
 * Update, MoveUpdate steps toward it and PushUpdate drifts the unit away from overlapping trigger
 * colliders, but only while it is not moving. Start and stop events fire once per change of moving
 * state. Positions are clamped to a square map.
 */
using System;
using UnityEngine;
using Mars.GameProperties;
using Evtebex.Collections;
using Evtebex.Utils;
using Mars.UnitBehaviour;

namespace Mars
{
    [System.Obsolete] 
    public class MoverAir: MonoBehaviour, IAwakable, IMover
    {
        /// <summary>
        /// Horizontal distance at or below which the target counts as reached.
        /// </summary>
        public const float StopDetectionDistance = 0.05f;
        /// <summary>
        /// Flight height; every target and every position written is forced onto it.
        /// </summary>
        protected const float PositionY = 8f;
        /// <summary>
        /// Half-width of the square map: coordinates are clamped to -50 through 50.
        /// </summary>
        private const float MapSize = 50f;

        protected MoveSpeed MaxSpeed;
        protected AttackRadius AttackRadius;

        private IUnit Unit;
        protected IUnit WatchTarget;
        protected IUnit FollowTarget;

        private Vector3 LastPushDirection = Vector3.zero;
        private Vector3 PushDirection;
        protected Vector3 MoveToPosition;
        /// <summary>
        /// Trigger colliders currently overlapping the unit; they drive PushUpdate.
        /// </summary>
        private ZeroList<Transform> PushingObjects = new ZeroList<Transform>();

        protected Rigidbody RootRigidbody;

        protected bool IsDestinationReached = true;
        private bool FIsMoving;
        protected bool IsPushing;

        public event Action OnMoveStop = () => {};
        public event Action OnMoveStart = () => {};
        public event Action HasStuck;

        public event Action PushStopped = () => {};
        public event Action<Vector3> PushStarted = (Vector3 direction) => {};

        private Awaker Awaker;

        public virtual void Awake ()
        {
            // Skips setup when the Awaker reports it has already run.
            if (Awaker.IsAwaked) return;

            Unit = this.gameObject.GetComponentAs<IUnit> ();

            var moverSystem = this.gameObject.GetComponentAs<IMoverSystem>();
            // Registers with the mover system when the unit has one; otherwise the behaviour
            // components must exist.
            if (moverSystem != null) {
                moverSystem.AddMover (this);
            } else {
                var behaviourComponents = this.gameObject.GetComponentAs<IBehaviourComponents>();
                behaviourComponents.SetMover(this);
            }

            MaxSpeed = UnitProperties.Get<MoveSpeed>(this);
            AttackRadius = UnitProperties.Get<AttackRadius>(this);

            RootRigidbody = GetComponentInParent<Rigidbody>();
            // Snaps the unit to flight height straight away, so it never starts on the ground.
            RootRigidbody.position = new Vector3(RootRigidbody.position.x, PositionY, RootRigidbody.position.z);
        }

        public void Follow(IUnit target)
        {
            FollowTarget = target;

            // The target is refreshed from the followed unit on every MoveUpdate; this only seeds
            // it.
            MoveToPosition = FollowTarget.GroundPosition;
            IsDestinationReached = false;
        }

        public void Move(Vector3 position) {
            FollowTarget = null;
            WatchTarget = null;

            MoveToPosition = position;
            IsDestinationReached = false;
        }

        public void Stop()
        {
            FollowTarget = null;
            WatchTarget = null;
            // Targets the current position and marks the destination unreached, so the next
            // MoveUpdate finds a distance of 0.05 or less and raises the stop event.
            MoveToPosition = RootRigidbody.position;
            IsDestinationReached = false;
        }

        public bool IsMoving
        {
            get {
                return this.FIsMoving;
            }
        }

        protected virtual void Update()
        {
            MoveUpdate();
            PushUpdate();
        }

        protected void EventOnMoveStart()
        {
            // Edge-triggered: the event fires only when moving turns from false to true.
            if (!this.FIsMoving) {
                this.FIsMoving = true;
                this.OnMoveStart();
            }
        }

        protected void EventOnMoveStop()
        {
            if (this.FIsMoving) {
                this.FIsMoving = false;
                this.OnMoveStop();
            }
        }

        protected virtual void MoveUpdate()
        {
            if (FollowTarget != null) {
                MoveToPosition = FollowTarget.GroundPosition;
            }

            // Targets are flattened to flight height so the distance check measures only
            // horizontal offset.
            MoveToPosition = new Vector3(MoveToPosition.x, PositionY, MoveToPosition.z);

            // With nothing to follow and the destination reached, the mover stays idle.
            if (FollowTarget == null && IsDestinationReached)
                return;

            if (Vector3.Distance(RootRigidbody.position, MoveToPosition) > StopDetectionDistance) {
                EventOnMoveStart();

                // MoveTowards caps each step at speed times frame time, so at speed 10 and 0.02 s
                // frames the unit moves 0.2 units and never overshoots.
                Vector3 newPosition = Vector3.MoveTowards(RootRigidbody.position, MoveToPosition, (float)MaxSpeed * Time.deltaTime);
                RootRigidbody.MovePosition(new Vector3(newPosition.x, PositionY, newPosition.z));
                LookAt(new Vector3 (MoveToPosition.x, PositionY, MoveToPosition.z));
            }
            else
            {
                IsDestinationReached = true;
                EventOnMoveStop();
            }
        }

        protected void PushUpdate()
        {
            // Pushing applies only while the unit is standing still.
            if (IsMoving) return;

            if (PushingObjects.Count > 0)
            {
                if (!IsPushing) {
                    IsPushing = true;
                    PushStarted(PushDirection);
                }

                for (var i = 0; i < PushingObjects.Count; i++)
                {
                    // Destroyed or inactive entries are removed and i is stepped back, so the
                    // element that moved into this slot is still checked.
                    if (PushingObjects[i] == null || !PushingObjects[i].gameObject.activeInHierarchy) {
                        PushingObjects.Remove(PushingObjects[i]);
                        i--;
                        continue;
                    }

                    // Adds the unit vector pointing away from each pusher and renormalizes, so the
                    // result is a direction; it also starts from last frame's value, which keeps
                    // it from jumping.
                    PushDirection += (transform.position - PushingObjects[i].position).normalized;

                    PushDirection.Normalize();
                }
            }
            else
            {
                if (IsPushing) {
                    IsPushing = false;
                    PushStopped();
                }
                // With nothing overlapping, the push target goes back to zero, and
                // LastPushDirection then eases off toward zero.
                PushDirection = Vector3.zero;
            }

            // At speed 10 and 0.02 s frames this is 0.1, so the smoothed direction moves 10%
            // toward the target and the unit shifts 0.1 units along it.
            float pushFactor = Time.deltaTime * (float)MaxSpeed*0.5f;

            LastPushDirection = Vector3.Lerp(LastPushDirection, PushDirection, pushFactor);

            Vector3 position = RootRigidbody.position;
            position += LastPushDirection * pushFactor;
            position.y = PositionY;

            // Height is forced back to the flight plane and then clamped to the map square.
            RootRigidbody.MovePosition(ClampPointByGround(position));
        }

        protected virtual void LookAt(Vector3 point)
        {
            var direction = point - RootRigidbody.position;
            direction.y = 0;

            // Height is zeroed first so the unit only turns about the vertical axis; Lerp by frame
            // time times 3 gives a gradual turn.
            var rotation = Quaternion.LookRotation(direction);
            RootRigidbody.MoveRotation(Quaternion.Lerp(RootRigidbody.rotation, rotation, Time.deltaTime*3f));
        }

        private void OnTriggerEnter(Collider collider)
        {
            // Each trigger entry adds one entry; leaving removes one.
            PushingObjects.Add(collider.transform);
        }

        private void OnTriggerExit(Collider collider)
        {
            PushingObjects.Remove(collider.transform);
        }

        protected Vector3 ClampPointByGround(Vector3 position)
        {
            // Each axis is clamped to -50 through 50, so the flight height of 8 passes through
            // unchanged.
            position.x = Mathf.Clamp(position.x, -MapSize, MapSize);
            position.y = Mathf.Clamp(position.y, -MapSize, MapSize);
            position.z = Mathf.Clamp(position.z, -MapSize, MapSize);

            return position;
        }
    }
}
