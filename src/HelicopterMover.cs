/*
 * Moves a helicopter unit at a fixed flying height by driving its parent Rigidbody each frame.
 * Move, Follow and Stop only set MoveToPosition and clear IsDestinationReached. Update then runs
 * three steps in order. MoveUpdate steers toward that point and eases the speed, Incline pitches
 * and banks the body or turns it toward a watched unit, and PushUpdate nudges an idle helicopter
 * away from nearby units of the same type. Awake must run first: it registers the component as the
 * unit's mover and watcher and caches the Rigidbody, speed and unit repository that every later
 * step reads.
 */
using System;
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
	public class HelicopterMover: MonoBehaviour, IMover, IWatcher
	{
		/// <summary>
		/// Only clears the watch target; the public Stop below also drops the follow target and the
		/// movement goal.
		/// </summary>
		void IWatcher.Stop()
		{
			WatchTarget = null;
		}

		public void Awake()
		{
			var comps = gameObject.GetComponentAs<IBehaviourComponents>();
			comps.SetMover(this);
			comps.SetWatcher(this);

			Unit = gameObject.GetComponentAs<IUnit>();
			MaxSpeed = UnitProperties.Get<MoveSpeed>(this);
			AttackRadius = UnitProperties.Get<AttackRadius>(this);
			RootRigidbody = GetComponentInParent<Rigidbody>();
			// Pins the body to the flying height PositionY (8) before any movement; MoveUpdate and
			// PushUpdate keep every later position at that height.
			RootRigidbody.position = new Vector3(RootRigidbody.position.x, HelicopterMover.PositionY, RootRigidbody.position.z);

			UnitRepository = CompositionRoot.GetUnitRepository();

			Transform = transform;
			Velocity = Vector3.zero;
		}

		protected void Update()
		{
			MoveUpdate();
			Incline();
			PushUpdate();
		}

		private void OnEnable()
		{
			RootRigidbody.MovePosition(new Vector3(RootRigidbody.position.x, HelicopterMover.PositionY, RootRigidbody.position.z));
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
			// Targets the current position, so the next MoveUpdate finds the distance within
			// MovementAccuracy, marks the destination reached and ends any motion.
			MoveToPosition = RootRigidbody.position;

			IsDestinationReached = false;
		}

		public bool IsMoving
		{
			get { return FIsMoving; }
		}

		private void Incline()
		{
			if (!IsPushing || !IsDestinationReached)
			{
				var angleF = Vector3.Angle(TargetVelocity, RootRigidbody.transform.right);
				var angleB = Vector3.Angle(TargetVelocity, -RootRigidbody.transform.right);

				var euler = RootRigidbody.rotation.eulerAngles;
				euler = new Vector3(Rotator.CorrectAngleValue(euler.x), Rotator.CorrectAngleValue(euler.y), Rotator.CorrectAngleValue(euler.z));

				// Pitch is AngleX times this ratio: 10 degrees at full speed, 5 at half speed, 0
				// when stopped.
				var speed = CurrentSpeed / MaxSpeed;

				// While watching, roll is levelled and the body then turns toward the target's aim
				// point instead of banking; the lerp rate is 1 while moving and 5 when idle.
				if (WatchTarget != null)
				{
					RootRigidbody.MoveRotation(
						Quaternion.Euler(
							Vector3.Lerp(euler, new Vector3(AngleX * speed, euler.y, 0.0f),
								Time.deltaTime * (IsMoving ? 1.0f : 5.0f))));
					LookAt(WatchTarget.GetDefaultAimPoint());
					return;
				}
				
				// Banks by +AngleZ (20 degrees) only when the direction to the goal lies within 80
				// degrees of the body's left axis and closer to it than to the right axis, at
				// above 90 percent of MaxSpeed; the next branch mirrors this for the right axis
				// with -20.
				if (angleB < angleF && angleB < 80 && speed > 0.9f)
				{
					RootRigidbody.MoveRotation(
						Quaternion.Euler(Vector3.Lerp(euler, new Vector3(AngleX * speed, euler.y, AngleZ), Time.deltaTime * 5)));
					return;
				}
				
				if (angleF < angleB && angleF < 80 && speed > 0.9f)
				{
					RootRigidbody.MoveRotation(
						Quaternion.Euler(Vector3.Lerp(euler, new Vector3(AngleX * speed, euler.y, -AngleZ), Time.deltaTime * 5)));
					return;
				}

				// In every other case the roll eases back to zero.
				RootRigidbody.MoveRotation(
					Quaternion.Euler(
						Vector3.Lerp(euler, new Vector3(AngleX * speed, euler.y, 0), Time.deltaTime * (IsMoving ? 1.0f : 5.0f))));
			}
		}

		protected void MoveUpdate()
		{
			if (FollowTarget != null)
			{
				// A followed unit keeps moving, so its ground position is read again every frame.
				MoveToPosition = FollowTarget.GroundPosition;
			}

			MoveToPosition = new Vector3(MoveToPosition.x, PositionY, MoveToPosition.z);
			if (!IgnoreMapBorders)
			{
				MoveToPosition = ClampPointByGround(MoveToPosition);
			}

			TargetVelocity = (MoveToPosition - RootRigidbody.position).normalized;

			var remainingDistance = Vector3.Distance(RootRigidbody.position, MoveToPosition);
			if (remainingDistance > MovementAccuracy)
			{
				// Once a plain Move or Stop has arrived, drift caused by PushUpdate must not steer
				// the helicopter back, so it holds still here instead.
				if (FollowTarget == null && IsDestinationReached)
				{
					CurrentSpeed = 0f;
					Velocity = Vector3.zero;
					return;
				}

				EventOnMoveStart();

				// Speed eases down over the last SlowingDistance (5) units but never drops below
				// 30 percent. At 2.55 units away the coefficient is 2.5, giving half of MaxSpeed;
				// at 1.05 away it is 0.2, which is raised to 0.3.
				var slowingCoef = remainingDistance - MovementAccuracy;

				CurrentSpeed = MaxSpeed;

				if (slowingCoef < SlowingDistance)
				{
					CurrentSpeed *= slowingCoef / SlowingDistance;
					if (CurrentSpeed / MaxSpeed < 0.3f)
					{
						CurrentSpeed = MaxSpeed * 0.3f;
					}
				}

				// The heading turns gradually: Velocity closes deltaTime * VelocityChange of its
				// gap to the goal direction each frame, so sharp turns follow a curve, and its
				// length can dip below 1 mid-turn, which shortens the step.
				Velocity = Vector3.Lerp(Velocity, TargetVelocity, Time.deltaTime * HelicopterMover.VelocityChange);

				// Step length is Velocity * CurrentSpeed * deltaTime; the result is clamped to the
				// map and flattened to PositionY before the move.
				var nextPosition = RootRigidbody.position + Velocity * CurrentSpeed * Time.deltaTime;
				if (!IgnoreMapBorders)
				{
					nextPosition = ClampPointByGround(nextPosition);
				}

				LookForward(nextPosition);
				RootRigidbody.MovePosition(new Vector3(nextPosition.x, HelicopterMover.PositionY, nextPosition.z));
			}
			else
			{
				// Only a plain Move or Stop is marked reached; while following, arrival is not
				// latched, so the helicopter resumes when the target moves off.
				if (FollowTarget == null && !IsDestinationReached)
				{
					IsDestinationReached = true;
				}

				CurrentSpeed = 0f;
				Velocity = Vector3.zero;
				EventOnMoveStop();
			}
		}

		private void LookForward(Vector3 forwardDirection)
		{			
			var forward = forwardDirection - RootRigidbody.position;
			var magnitude = forward.magnitude;
			// LookRotation needs a non-zero vector, so a zero step leaves the rotation unchanged.
			if (magnitude == 0.0f)
			{
				return;
			}

			var dtRot = Quaternion.LookRotation(forward);
			RootRigidbody.MoveRotation(Quaternion.Lerp(RootRigidbody.rotation, dtRot, Time.deltaTime * 3));
		}

		protected void LookAt(Vector3 point)
		{
			// Measures from this component's cached Transform rather than from the Rigidbody as
			// LookForward does.
			var forward = point - Transform.position;
			var magnitude = forward.magnitude;

			if (magnitude == 0.0f)
			{
				return;
			}

			var targetRotation = Quaternion.LookRotation(forward);

			RootRigidbody.MoveRotation(Quaternion.Lerp(Transform.rotation, targetRotation, Time.deltaTime * 3));

			Debug.DrawLine(Transform.position, Transform.position + forward * AngleX);
		}

		public void Watch(IUnit target)
		{
			WatchTarget = target;
		}

		public void WatchToPosition(Vector3 position)
		{
		}

		public void WatchInDirection(Vector3 direction)
		{
		}

		public Quaternion Rotation
		{
			get { return transform.rotation; }
		}

		protected Vector3 ClampPointByGround(Vector3 position)
		{
			// Each axis is clamped to [-50, 50] (MapSize), so a point at x = 63 becomes x = 50;
			// the height 8 already lies inside the range.
			position.x = Mathf.Clamp(position.x, -HelicopterMover.MapSize, HelicopterMover.MapSize);
			position.y = Mathf.Clamp(position.y, -HelicopterMover.MapSize, HelicopterMover.MapSize);
			position.z = Mathf.Clamp(position.z, -HelicopterMover.MapSize, HelicopterMover.MapSize);

			return position;
		}

		/// <summary>
		/// FIsMoving backs IsMoving, which Incline reads for its lerp rate and PushUpdate reads to
		/// skip pushing.
		/// </summary>
		protected void EventOnMoveStart()
		{
			if (!FIsMoving)
			{
				FIsMoving = true;
			}
		}

		protected void EventOnMoveStop()
		{
			if (FIsMoving)
			{
				FIsMoving = false;
			}
		}

		protected void PushUpdate()
		{
			// Pushing runs only while idle, so it never fights the steering.
			if (IsMoving)
			{
				return;
			}

			// Only units of the same UnitType push each other; the loop adds a unit vector
			// pointing away from each one within squared distance 6 (about 2.45 units).
			var units = UnitRepository.FindAll(Unit.UnitType);
			PushDirection = Vector3.zero;

			for (int i = 0; i < units.Count; ++i)
			{
				var unit = units[i];
				if (unit == Unit)
				{
					continue;
				}

				var distance = unit.Transform.position - Unit.Transform.position;
				if (distance.sqrMagnitude < SqrPushDistance)
				{
					// Two units at the same spot get a random direction so they can still
					// separate.
					if (distance == Vector3.zero)
					{
						distance = UnityEngine.Random.onUnitSphere;
					}

					PushDirection -= distance.normalized;
				}
			}

			// With no neighbour the sum stays zero and normalizing keeps it zero, so
			// LastPushDirection decays toward zero.
			PushDirection.Normalize();

			// d is both the smoothing factor and the step length. With MaxSpeed 4 and deltaTime
			// 0.02, d = 0.04: the push direction closes 4 percent of its gap, and the body moves
			// 0.04 units scaled by that direction's length.
			var d = Time.deltaTime * MaxSpeed * 0.5f;
			LastPushDirection = Vector3.Lerp(LastPushDirection, PushDirection, d);

			var nextPosition = RootRigidbody.position;
			nextPosition += LastPushDirection * d;
			nextPosition.y = PositionY;

			if (!IgnoreMapBorders)
			{
				nextPosition = ClampPointByGround(nextPosition);
			}

			RootRigidbody.MovePosition(nextPosition);
		}

		/// <summary>
		/// The events start with empty handlers, so they can be invoked without a null check.
		/// </summary>
		public event Action<Vector3> PushStarted = direction => { };

		public event Action PushStopped = () => { };

		public event Action HasStuck = () => { };

		/// <summary>
		/// When true, goals, steps and pushes skip the clamp to the square map.
		/// </summary>
		public bool IgnoreMapBorders = false;

		private Transform Transform;
		private Vector3 Velocity;
		private Vector3 TargetVelocity;
		private float CurrentSpeed;

		private IUnit Unit;
		protected MoveSpeed MaxSpeed;
		protected AttackRadius AttackRadius;

		protected IUnit WatchTarget;
		protected IUnit FollowTarget;
		private Vector3 LastPushDirection = Vector3.zero;
		private Vector3 PushDirection;
		protected Vector3 MoveToPosition;
		/// <summary>
		/// Starts true so that before any Move, Follow or Stop the helicopter stays put instead of
		/// heading to the default goal (0, 8, 0).
		/// </summary>
		protected bool IsDestinationReached = true;

		protected Rigidbody RootRigidbody;

		private bool FIsMoving = false;
		protected bool IsPushing = false;

		private IUnitRepository UnitRepository;

		private const float VelocityChange = 2f; // изменение вектора движения
		private const float AngleX = 10.0f;
		private const float AngleZ = 20.0f;
		private const float SlowingDistance = 5.0f;
		private const float StuckSensibility = 0.001f;
		public const float MovementAccuracy = 0.05f; // точность установки юнита по координатам., для того, чтоб юнит стабильно ставился в нужные координаты
		protected const float PositionY = 8.0f;
		private const float MapSize = 50.0f;
		private const float SqrPushDistance = 6.0f;
	}
}
