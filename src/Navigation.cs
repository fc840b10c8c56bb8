/*
 * Adapts a unit to Apex steering. Init adds or configures the Rigidbody and the Apex unit, speed,
 * steering, path and turning components, and caches the interfaces that Move, Follow, Stop and
 * TargetVelocity use, so Init must run before them. Move and Follow send a destination through
 * IMovable and raise OnMovingStart only when IsActive first turns true. While enabled, the
 * component listens on the Apex message bus and turns navigation events about its own object into
 * OnStucking. When IsPaused is set, Move, Follow and Stop do nothing.
 */
using System;
using Apex;
using Apex.Messages;
using Apex.Services;
using Apex.Steering.Components;
using Apex.Units;
using Apex.WorldGeometry;
using Evtebex.Utils;
using UnityEngine;
using Apex.Steering;

namespace Mars
{
	public class Navigation: ExtendedMonoBehaviour, IHandleMessage<UnitNavigationEventMessage>
	{
		public Action OnMovingStop = () => { };
		public Action OnMovingStart = () => { };
		public Action OnStucking = () => { };
		
		private SteerableUnitComponent SteerUnit;
		private SteerForPathComponent SteerForPathComponent;

		private IMovable IMovable;
		private IMovingObject IMovingObject;
		private TurnableUnitComponent TurnUnit;

		private bool IsPaused;
	
		void IHandleMessage<UnitNavigationEventMessage>.Handle(UnitNavigationEventMessage message)
		{
			// Messages for other objects, or ones already handled, are ignored.
			if (message.entity != gameObject || message.isHandled)
			{
				return;
			}

			switch (message.eventCode)
			{
				// Arrival, no route, a blocked destination, a decayed request and being stuck all
				// raise the same OnStucking callback.
				case UnitNavigationEventMessage.Event.DestinationReached:
				case UnitNavigationEventMessage.Event.StoppedNoRouteExists:
				case UnitNavigationEventMessage.Event.StoppedDestinationBlocked:
				case UnitNavigationEventMessage.Event.StoppedRequestDecayed:
				case UnitNavigationEventMessage.Event.Stuck:
				{
					OnStucking.Invoke();
					break;
				}
			}			
		}
		
		public bool IsActive { get; set; }		
		
		public void Init(float speed, float radius, float turnSpeed, float mass, Axis ignoreAxis)
		{	
			var unit = gameObject.GetComponentAs<IUnit>();
			
			var rb = gameObject.AddMissingComponent<Rigidbody>();
			rb.freezeRotation = true;
			rb.mass = mass;
			var unitComponent = gameObject.AddMissingComponent<UnitComponent>();
			unitComponent.radius = radius;
			unitComponent.attributes = (Apex.Common.AttributeMask)(int)ApexUnitSize.GetFlag(unit.UnitType);

			var speed0 = gameObject.AddMissingComponent<HumanoidSpeedComponent>();
			// Walk and run speeds are equal, so the unit moves at one speed whichever mode is
			// active.
			speed0.runSpeed = speed;
			speed0.walkSpeed = speed;
			speed0.Run();

			SteerUnit = gameObject.AddMissingComponent<SteerableUnitComponent>();
			SteerUnit.turnSpeed = turnSpeed;
			// A unit that moves less than 0.2 units within 0.3 seconds is stopped as stuck.
			SteerUnit.stopIfStuckForSeconds = 0.3f;
			SteerUnit.StuckDistance = 0.2f;
			SteerUnit.minimumSpeedToTurn = 0;
			SteerForPathComponent = gameObject.AddMissingComponent<SteerForPathComponent>();
			// A blocked destination sends the unit to the nearest reachable point instead.
			SteerForPathComponent.navigateToNearestIfBlocked = true;

			TurnUnit = gameObject.AddComponent<Apex.Steering.TurnableUnitComponent>();
			TurnUnit.ignoreAxis = ignoreAxis;	
			
			IMovable = gameObject.As<IMovable>();
			IMovingObject = gameObject.As<IMovingObject>();	
		}

		public void Follow(IUnit target)
		{
			if (IsPaused)
			{
				return;
			}

			if (!IsActive)
			{
				IsActive = true;
				OnMovingStart();
			}

			// Sends only the target's ground position at the time of the call; this class does not
			// read it again.
			IMovable.MoveTo(target.GroundPosition);			
		}
		
		public void Move(Vector3 position)
		{
			if (IsPaused)
			{
				return;
			}

			if (!IsActive)
			{
				IsActive = true;
				OnMovingStart();
			}

			IMovable.MoveTo(position);
		}
		
		public void Stop()
		{	
			if (IsPaused)
			{
				return;
			}
		
			SteerForPathComponent.Stop();
			IMovingObject.Stop();

			StopDetection();
		}

		public Vector3 TargetVelocity()
		{
			return SteerUnit.TargetVelocity();
		}

		private void StopDetection()
		{
			// OnMovingStop fires only after a Move or Follow has made the component active.
			if (!IsActive)
			{
				return;
			}
			OnMovingStop();		
		}
		
		protected override void OnStartAndEnable()
		{
			// Paired with the unsubscribe in OnDisable.
			GameServices.messageBus.Subscribe<UnitNavigationEventMessage>(this);
		}

		private void OnDisable()
		{
			GameServices.messageBus.Unsubscribe<UnitNavigationEventMessage>(this);
		}
	}
}
