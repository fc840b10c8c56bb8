// Stand-in for the Apex path-finding/steering library (Apex Path / Apex Steer): a plain replacement written from the game's calls.
using System.Collections.Generic;
using Apex.Messages;
using Apex.Services;
using Apex.Units;
using UnityEngine;

namespace Apex.Steering
{
	/// <summary>
	/// Moves the unit. Each frame, unless stopped, it sums its steering components' vectors into
	/// the target velocity, checks IsStuck if the unit was driven the frame before (stopping the
	/// unit and posting a Stuck message when it is) and then calls Steer, which moves the unit. It
	/// asks to face its current velocity.
	/// </summary>
	public class SteerableUnitComponent : MonoBehaviour, IMovingObject, IProvideFacingOrientation
	{
		private const float DefaultStuckDistance = 0.1f;

		public float turnSpeed = 5f;
		public float stopIfStuckForSeconds = 3f;
		public float minimumSpeedToTurn = 0.1f;
		public int turnRequestPriority = 1;
		public float velocitySmootingRate = 0.25f;

		protected Transform _transform;
		protected IMoveUnits _mover;
		protected Vector3 _targetVelocity;
		protected Vector3 _currentVelocity;
		protected Vector3 _stuckCheckPrevPos;
		protected float _stuckCheckLastMove;
		protected float _minimumSpeedToTurnSquared;
		protected bool _stopped = true;
		protected FacingOrientation _facingOrientation = new FacingOrientation();

		private readonly List<SteeringComponent> _steeringComponents = new List<SteeringComponent>();
		private bool _drivenLastFrame;

		protected virtual void Awake()
		{
			_transform = transform;
			_mover = new TransformMover(_transform);
			_minimumSpeedToTurnSquared = minimumSpeedToTurn * minimumSpeedToTurn;
		}

		protected virtual void Update()
		{
			if (_transform == null)
			{
				Awake();
			}

			var deltaTime = Time.deltaTime;
			_minimumSpeedToTurnSquared = minimumSpeedToTurn * minimumSpeedToTurn;

			if (_stopped)
			{
				return;
			}

			_targetVelocity = Vector3.zero;
			// A steering component may stop the unit or be removed while it runs.
			var current = _steeringComponents.ToArray();
			for (int i = 0; i < current.Length; i++)
			{
				_targetVelocity += current[i].GetSteering(_currentVelocity);
			}

			if (_stopped)
			{
				_targetVelocity = Vector3.zero;
				return;
			}

			// Only a unit that was driven last frame can be stuck; one that stood still on
			// purpose (turning in place, say) starts the check afresh.
			if (!_drivenLastFrame)
			{
				_stuckCheckPrevPos = _transform.position;
				_stuckCheckLastMove = Time.time;
			}
			else if (IsStuck(deltaTime))
			{
				Stop();
				GameServices.messageBus.Post(new UnitNavigationEventMessage(gameObject)
				{
					eventCode = UnitNavigationEventMessage.Event.Stuck
				});
				return;
			}

			var mover = _mover as TransformMover;
			if (mover != null)
			{
				mover.driven = false;
			}

			Steer(deltaTime);

			_drivenLastFrame = mover == null || mover.driven;
		}

		/// <summary>
		/// True when the unit has stayed near one spot for longer than stopIfStuckForSeconds; 0 or
		/// less turns the check off.
		/// </summary>
		protected virtual bool IsStuck(float deltaTime)
		{
			if (stopIfStuckForSeconds <= 0f)
			{
				return false;
			}

			if (!UnityExtensions.Approximately(_stuckCheckPrevPos, _transform.position, DefaultStuckDistance))
			{
				_stuckCheckPrevPos = _transform.position;
				_stuckCheckLastMove = Time.time;

				return false;
			}

			return (Time.time - _stuckCheckLastMove) > stopIfStuckForSeconds;
		}

		/// <summary>
		/// Moves the unit at its target velocity.
		/// </summary>
		protected virtual void Steer(float deltaTime)
		{
			if (_stopped)
			{
				return;
			}

			_currentVelocity = _targetVelocity;
			_mover.Move(_currentVelocity, deltaTime);
		}

		FacingOrientation IProvideFacingOrientation.GetOrientation()
		{
			if (_currentVelocity.sqrMagnitude < _minimumSpeedToTurnSquared)
			{
				return null;
			}

			_facingOrientation.orientation = _currentVelocity;
			_facingOrientation.priority = turnRequestPriority;
			_facingOrientation.turnSpeed = turnSpeed;
			return _facingOrientation;
		}

		/// <summary>
		/// Stops the unit where it is.
		/// </summary>
		public void Stop()
		{
			_stopped = true;
			_drivenLastFrame = false;
			_targetVelocity = Vector3.zero;
			_currentVelocity = Vector3.zero;
		}

		/// <summary>
		/// Lets the unit move again; a unit that was stopped starts its stuck check afresh.
		/// </summary>
		public void Resume()
		{
			if (_transform == null)
			{
				Awake();
			}

			if (_stopped)
			{
				_stuckCheckPrevPos = _transform.position;
				_stuckCheckLastMove = Time.time;
			}

			_stopped = false;
		}

		internal void AddSteeringComponent(SteeringComponent component)
		{
			if (!_steeringComponents.Contains(component))
			{
				_steeringComponents.Add(component);
			}
		}

		internal void RemoveSteeringComponent(SteeringComponent component)
		{
			_steeringComponents.Remove(component);
		}
	}
}
