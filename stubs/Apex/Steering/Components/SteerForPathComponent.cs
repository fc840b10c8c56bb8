// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using Apex.Messages;
using Apex.PathFinding;
using Apex.Services;
using Apex.Units;
using UnityEngine;

namespace Apex.Steering.Components
{
	/// <summary>
	/// Steers the unit straight toward the requested destination, over the ground plane, at the
	/// speed of its IDefineSpeed (or a default). On arrival it stops the unit and posts a
	/// DestinationReached message. Every route here is open, so each request completes.
	/// </summary>
	public class SteerForPathComponent : SteeringComponent, IMovable
	{
		private const float DefaultSpeed = 4f;

		public bool navigateToNearestIfBlocked;
		public float arrivalDistance = 0.05f;

		private Vector3 _destination;
		private bool _hasDestination;

		public void MoveTo(Vector3 position)
		{
			RequestPath(new PathRequest(position));
		}

		/// <summary>
		/// The result goes to the object's result processor first; if it does not deal with it the
		/// unit sets off.
		/// </summary>
		public void RequestPath(IPathRequest request)
		{
			var result = new PathResult(PathingStatus.Complete, request);

			var processor = this.As<SteerForPathResultProcessorComponent>();
			if (processor != null && processor.enabled && processor.HandleResult(result, this))
			{
				return;
			}

			_destination = request.to;
			_hasDestination = true;

			var steeredUnit = steerable;
			if (steeredUnit != null)
			{
				steeredUnit.Resume();
			}
		}

		/// <summary>
		/// Drops the destination and stops the unit.
		/// </summary>
		public void Stop()
		{
			_hasDestination = false;

			var steeredUnit = steerable;
			if (steeredUnit != null)
			{
				steeredUnit.Stop();
			}
		}

		protected override Vector3 GetMovementVector(Vector3 currentVelocity)
		{
			if (!_hasDestination)
			{
				return Vector3.zero;
			}

			var delta = _destination - transformCached.position;
			delta.y = 0f;
			var distance = delta.magnitude;

			if (distance <= arrivalDistance)
			{
				_hasDestination = false;
				var steeredUnit = steerable;
				if (steeredUnit != null)
				{
					steeredUnit.Stop();
				}

				GameServices.messageBus.Post(new UnitNavigationEventMessage(gameObject)
				{
					eventCode = UnitNavigationEventMessage.Event.DestinationReached
				});
				return Vector3.zero;
			}

			var speed = GetSpeed();
			var deltaTime = Time.deltaTime;

			// The last step lands on the destination instead of passing it.
			if (deltaTime > 0f && distance < speed * deltaTime)
			{
				return delta / deltaTime;
			}

			return delta * (speed / distance);
		}

		private float GetSpeed()
		{
			var speed = this.As<IDefineSpeed>();
			return speed != null ? speed.maximumSpeed : DefaultSpeed;
		}
	}
}
