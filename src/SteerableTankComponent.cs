/*
 * Drives a tank-style unit that only moves while its heading is within 20 degrees of the wanted
 * velocity, and otherwise asks to be turned in place first. GetOrientation supplies the turn
 * request that TurnablePartComponent polls each frame. Steer then applies movement once the unit
 * is aligned. Each method recomputes the shared Angle field from the target velocity and the
 * current forward vector, so no call depends on another having run first. Stuck detection ignores
 * frames where the tank is still turning.
 */
using UnityEngine;

using Apex.Steering;
using Apex;

namespace Mars
{
	public class SteerableTankComponent : SteerableUnitComponent, IProvideFacingOrientation
	{
		FacingOrientation IProvideFacingOrientation.GetOrientation()
		{
			Angle = Vector3.Angle(_targetVelocity, _transform.forward);

			// When the tank is misaligned by more than AngleStop, it faces the target velocity so
			// that it rotates before it moves. For example, at 35 degrees Steer does not move the
			// tank and this branch requests the turn.
			if (Angle > AngleStop)
			{
				_facingOrientation.orientation = _targetVelocity;
				_facingOrientation.priority = turnRequestPriority;
				_facingOrientation.turnSpeed = turnSpeed;
				return _facingOrientation ;
			}
			
			// The tank is aligned, so it faces its actual motion at double turn speed, but only
			// above the minimum turning speed. Below that speed it returns null and no turn is
			// requested.
			if (_currentVelocity.sqrMagnitude >= _minimumSpeedToTurnSquared)
			{
				_facingOrientation.orientation = _currentVelocity;
				_facingOrientation.priority = turnRequestPriority;
				_facingOrientation.turnSpeed = turnSpeed * 2f;
				return _facingOrientation ;
			}

			return null;
		}

		protected override bool IsStuck(float deltaTime)
		{
			if (stopIfStuckForSeconds <= 0f)
			{
				return false;
			}

			if (!UnityExtensions.Approximately(_stuckCheckPrevPos, _transform.position, StuckDistance))
			{
				_stuckCheckPrevPos = _transform.position;
				_stuckCheckLastMove = Time.time;

				return false;
			}

			Angle = Vector3.Angle(_targetVelocity, _transform.forward);

			// A tank rotating in place legitimately stays put, so it is not counted as stuck until
			// it is within 10 degrees of its target heading.
			if (Angle > 10f)
			{
				return false;
			}

			return (Time.time - _stuckCheckLastMove) > stopIfStuckForSeconds;
		}

		private const float AngleStop = 20f;
		float Angle;

		protected override void Steer(float deltaTime)
		{
			Angle = Vector3.Angle(_targetVelocity, _transform.forward);


			// While misaligned or stopped, _currentVelocity is not updated and the mover is not
			// called, so the tank stands still until the turn brings Angle to 20 degrees or less.
			if (!_stopped && Angle <= AngleStop)
			{
				_currentVelocity = Vector3.Lerp(_currentVelocity, _targetVelocity, velocitySmootingRate);

				_mover.Move(_currentVelocity, deltaTime);
			}
        }
	}
}
