/*
 * Extends the Apex steerable unit with a configurable stuck distance and exposes the current
 * target velocity to other components.
 */
using UnityEngine;

using Apex;

namespace Mars
{
	public class SteerableUnitComponent : Apex.Steering.SteerableUnitComponent
	{
		public float StuckDistance = 0.1f;

		protected override bool IsStuck(float deltaTime)
		{
			if (stopIfStuckForSeconds <= 0f)
			{
				return false;
			}
		
			// Moving farther than StuckDistance, for example 0.1 units, from the last recorded
			// position resets the stuck timer. Smaller drift keeps the timer running until
			// stopIfStuckForSeconds elapses.
			if (!UnityExtensions.Approximately(_stuckCheckPrevPos, _transform.position, StuckDistance))
			{
				_stuckCheckPrevPos = _transform.position;
				_stuckCheckLastMove = Time.time;
		
				return false;
			}
		
			return (Time.time - _stuckCheckLastMove) > stopIfStuckForSeconds;
		}

		public Vector3 TargetVelocity()
		{
			return _targetVelocity;
		}
	}
}
