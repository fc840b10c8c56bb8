/*
 * Flies a unit at a fixed height toward a point or a followed unit by moving its root Rigidbody,
 * and while idle drifts it away from nearby units of the same type. Awake registers the mover with
 * a mover system or else with the behaviour components, and reads speed and attack radius from the
 * unit's properties. Follow, Move and Stop only set the destination, and Update does the work. It
 * moves before it pushes, so the push step sees this frame's moving flag.
 */
using System;
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars
{
    public class PterosaurMover : MonoBehaviour, IAwakable, IMover
    {
        public const float StopDetectionDistance = 0.05f;
        protected const float PositionY = 8f;
        /// <summary>
        /// The squared distance is 8, so only units closer than about 2.83 units push each other.
        /// Comparing squares avoids a square root per unit.
        /// </summary>
        private const float SqrPushDistance = 2 * 2 * 2;

        protected MoveSpeed MaxSpeed;
        protected AttackRadius AttackRadius;

        private Vector3 LastPushDirection = Vector3.zero;
        private IUnit Unit;
        protected IUnit WatchTarget;
        protected IUnit FollowTarget;
        private Vector3 PushDirection;
        protected Vector3 MoveToPosition;
        protected Rigidbody RootRigidbody;
        private bool FIsMoving;
        protected bool IsPushing;
        protected bool IsDestinationReached = true;
        private const float MapSize = 50f;
        public event Action PushStopped = () => { };
        public event Action<Vector3> PushStarted = (direction) => { };
        public event Action HasStuck;

        private Evtebex.Utils.Awaker Awaker;
        private IUnitRepository UnitRepository;

        public virtual void Awake()
        {
            if (Awaker.IsAwaked)
            {
                return;
            }
            UnitRepository = CompositionRoot.GetUnitRepository();
            IMoverSystem moverSystem = gameObject.GetComponentAs<IMoverSystem>();
            if (moverSystem != null)
            {
                moverSystem.AddMover(this);
            }
            else
            {
                // With no mover system on the object, a behaviour components component is expected
                // instead, and the mover is handed to it.
                IBehaviourComponents barrack = gameObject.GetComponentAs<IBehaviourComponents>();
                barrack.SetMover(this);
            }
            Unit = gameObject.GetComponentAs<IUnit>();
            MaxSpeed = UnitProperties.Get<MoveSpeed>(this);
            AttackRadius = UnitProperties.Get<AttackRadius>(this);
            RootRigidbody = GetComponentInParent<Rigidbody>();
            // Keeps x and z but puts the body at flight height, the same height every destination
            // is flattened to.
            RootRigidbody.position = new Vector3(RootRigidbody.position.x, PositionY, RootRigidbody.position.z);
        }

        public void Follow(IUnit target)
        {
            FollowTarget = target;
            MoveToPosition = FollowTarget.GroundPosition;
            IsDestinationReached = false;
        }

        public void Move(Vector3 position)
        {
            FollowTarget = null;
            WatchTarget = null;
            MoveToPosition = position;
            IsDestinationReached = false;
        }

        public void Stop()
        {
            FollowTarget = null;
            WatchTarget = null;
            // Targets the current position with the reached flag cleared. The next MoveUpdate then
            // finds the body within the stop distance, marks it reached and clears the moving
            // flag.
            MoveToPosition = RootRigidbody.position;
            IsDestinationReached = false;
        }

        public bool IsMoving { get { return FIsMoving; } }

        protected virtual void Update()
        {
            MoveUpdate();
            PushUpdate();
        }

        protected virtual void MoveUpdate()
        {
            if (FollowTarget != null)
            {
                MoveToPosition = FollowTarget.GroundPosition;
            }
            MoveToPosition = new Vector3(MoveToPosition.x, PositionY, MoveToPosition.z);
            // While following, this early return never fires, so the mover keeps closing on the
            // target even after reaching it once.
            if (FollowTarget == null && IsDestinationReached)
            {
                return;
            }
            if (Vector3.Distance(RootRigidbody.position, MoveToPosition) > StopDetectionDistance)
            {
                // Steps at most speed times frame time without overshooting: speed 10 at 0.02 s
                // per frame moves 0.2 units.
                Vector3 move = Vector3.MoveTowards(RootRigidbody.position, MoveToPosition, (float)MaxSpeed * Time.deltaTime);
                RootRigidbody.MovePosition(move);
                LookAt(MoveToPosition);
                FIsMoving = true;
            }
            else
            {
                IsDestinationReached = true;
                FIsMoving = false;
            }
        }

        protected void PushUpdate()
        {
            if (IsMoving)
            {
                return;
            }
            var units = UnitRepository.FindAll(Unit.UnitType);

            // Sums the unit vectors pointing away from each close unit. A zero offset, such as
            // this unit if the list includes it, normalizes to zero and adds nothing.
            PushDirection = Vector3.zero;
            for (int i = 0; i < units.Count; i++)
            {
                var unit = units[i] as IUnit;
                Vector3 dir = unit.Transform.position - Unit.Transform.position;
                if (dir.sqrMagnitude < SqrPushDistance)
                {
                    PushDirection -= dir.normalized;
                }
            }
            PushDirection.Normalize();
            // Both the blend and the step use this factor. Speed 5 at 0.02 s gives 0.05, which
            // turns the push direction 5% toward the new sum and moves 0.05 units along it; with
            // no neighbours the push fades toward zero.
            float k = Time.deltaTime * (float)MaxSpeed * 0.5f;
            LastPushDirection = Vector3.Lerp(LastPushDirection, PushDirection, k);
            var move = RootRigidbody.position;
            move = move + LastPushDirection * k;
            move.y = PositionY;
            RootRigidbody.MovePosition(ClampPointByGround(move));
        }

        protected virtual void LookAt(Vector3 point)
        {
            Vector3 dir = point - RootRigidbody.position;
            dir.y = 0;
            Quaternion q = Quaternion.LookRotation(dir);
            RootRigidbody.MoveRotation(Quaternion.Lerp(RootRigidbody.rotation, q, Time.deltaTime * 3f));
        }

        protected Vector3 ClampPointByGround(Vector3 position)
        {
            position.x = Mathf.Clamp(position.x, -MapSize, MapSize);
            position.y = Mathf.Clamp(position.y, -MapSize, MapSize);
            position.z = Mathf.Clamp(position.z, -MapSize, MapSize);
            return position;
        }

    }
}
