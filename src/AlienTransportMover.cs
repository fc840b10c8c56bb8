/*
 * Moves a unit's transform each frame, either toward a fixed point or toward a followed unit's
 * ground position. Move, Follow and Stop only switch the state, and Update does the movement.
 * Speed eases toward the MoveSpeed property read in Awake and slows down within eight units of the
 * target.
 */
using Mars.GameProperties;
using Mars.UnitBehaviour;
using Evtebex.Utils;
using System;
using UnityEngine;

namespace Mars
{
	public class AlienTransportMover : MonoBehaviour, IMover
	{
		const float MoveVelocityChange = 2f;
		const float MoveSlowingDistance = 8f;
		const float MoveSlowedSpeedPercent = 0.1f;
		const float MoveStopSensibility = 0.001f;
		const float TurnSpeed = 2f;

		MovingState CurrentMovingState;
		MoveSpeed MaxSpeed;

		Transform Transform;

		IUnit FollowTarget;
		Vector3 Destination;
		float MoveSpeed;
		
		IUnit WatchTarget;
		Vector3 WatchPoint;
		Vector3 ForwardDirection;
		Transform Pivot;
		
		public event Action<Vector3> PushStarted;
		public event Action PushStopped;
		public event Action HasStuck;

		public bool IsMoving
		{
			get
			{
				return CurrentMovingState != MovingState.Idle;
			}
		}

		public AlienTransportMover()
		{
		}
		
		void Awake()
		{
			var unitComponents = gameObject.GetComponentAs<IBehaviourComponents>();
			unitComponents.SetMover(this);
			MaxSpeed = UnitProperties.Get<MoveSpeed>(this);
			Transform = transform;
		}

		void Update()
		{
			switch (CurrentMovingState)
			{
			case MovingState.Idle:
				break;
			case MovingState.Move:
				UpdateMove();
				break;
			case MovingState.Follow:
				UpdateFollow();
				break;
			default:
				// A state outside the three enum values throws here rather than being ignored.
				throw new InvalidOperationException();
			}
		}
		
		public void Follow(IUnit target)
		{
			FollowTarget = target;
			CurrentMovingState = MovingState.Follow;
		}

		public void Move(Vector3 position)
		{
			Destination = position;
			CurrentMovingState = MovingState.Move;
		}

		public void Stop()
		{
			CurrentMovingState = MovingState.Idle;
		}

		public void AddPivot(Transform pivot)
		{
			Pivot = pivot;
		}

		private void UpdateFollow()
		{
			// FollowTarget must be set whenever the state is Follow, because the target's position
			// is read every frame.
			float distance = Vector3.Distance(Transform.position, FollowTarget.GroundPosition);
			UpdateSpeedByDistance(distance);
			
			// MoveTowards never steps past the target, so a unit can't overshoot it even at full
			// speed.
			Vector3 position = Vector3.MoveTowards(Transform.position, FollowTarget.GroundPosition, MoveSpeed * Time.deltaTime);
			Transform.position = position;
		}

		private void UpdateMove()
		{
			float distance = Vector3.Distance(Transform.position, Destination);
			UpdateSpeedByDistance(distance);
			
			Vector3 position = Vector3.MoveTowards(Transform.position, Destination, MoveSpeed * Time.deltaTime);
			Transform.position = position;
		}
		
		/// <summary>
		/// Example with a max speed of 10: at distance 4 the wanted speed is 10 * 4 / 8 = 5, and at
		/// 0.4 it would be 0.5 but is raised to the 10% floor of 1, so the unit still reaches the
		/// target.
		/// </summary>
		private void UpdateSpeedByDistance(float distance)
		{
			float wantedSpeed = (float)MaxSpeed;
			
			if (distance < MoveSlowingDistance)
			{
				wantedSpeed *= distance/MoveSlowingDistance;
				
				if (wantedSpeed / (float)MaxSpeed < MoveSlowedSpeedPercent)
				{
					wantedSpeed = (float)MaxSpeed * MoveSlowedSpeedPercent;
				}
			}
			
			// With deltaTime 0.02 the blend factor is 0.04, so each frame closes 4% of the gap to
			// the wanted speed.
			MoveSpeed = Mathf.Lerp(MoveSpeed, wantedSpeed, Time.deltaTime * MoveVelocityChange);
		}
		
		enum MovingState
		{
			Idle, Move, Follow
		}
	}
}
