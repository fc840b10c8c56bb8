/*
 * A steering component that pushes a moving unit away from the colliders on the Mask layers that
 * it overlaps ahead of it.
 */
using Apex;
using Apex.Steering;
using UnityEngine;

namespace Mars
{
	public class SteerBigComponent : SteeringComponent
	{
		public LayerMask Mask;
		
		float _minSpeedSquared;

		protected override void Awake()
		{
			base.Awake();

			var definedSpeed = this.As<IDefineSpeed>(false);
			if (definedSpeed != null)
			{
				// Stays zero when no IDefineSpeed is found, so every speed passes the check below.
				_minSpeedSquared = definedSpeed.minimumSpeed * definedSpeed.minimumSpeed;
			}
		}
		
		protected override Vector3 GetMovementVector(Vector3 currentVelocity)
		{
			var ret = Vector3.zero;
			if (currentVelocity.sqrMagnitude < _minSpeedSquared)
			{
				return ret;
			}

			var overlaps =
				Physics.OverlapSphere(transformCached.position, unit.radius, Mask);

			for (int i = 0; i < overlaps.Length; i++)
			{
				var directionToTarget = (overlaps[i].transform.position - transformCached.position).normalized;
				float angle = Vector3.Angle(directionToTarget, transformCached.forward);
				// Only overlaps within 90 degrees of the facing count; each adds the unit vector
				// pointing away from it, and the sum is scaled to length 0.5.
				if (angle < 90)
				{
					ret += -directionToTarget;
				}
			}

			return ret.normalized * 0.5f;
		}
	}
}
