/*
 * Gives an air turret an idle scanning motion. While idle, every three seconds the look target
 * moves to the next of eight offsets around the unit's ground position. The body and both
 * shoulders then rotate toward that target every frame. Any IAnimator call other than Idle stops
 * the scan, and OnCompleteOnce calls its callback at once because there is no clip to wait for.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Animations
{
	public class AlienAirTurretAnimator : MonoBehaviour, IAnimator
	{
		const float RotationSpeed = 1.0f;
		const float NextPointTime = 3f;
		
		public Transform LeftShoulder;
		public Transform RightShoulder;

		IUnit Unit;
		Rotator MainRotator;
		Rotator LeftShoulderRotator;
		Rotator RightShoulderRotator;
		
		bool IsIdle;
		float NextPointCountdown;

		int PointIndex;
		Vector3 LookAtPoint;
		Vector3[] Points = new Vector3[] 
		{
			new Vector3(100, 100, 0), new Vector3(100, 0, 0), new Vector3(-100, 0, 0), new Vector3(-100, 100, 0),
			new Vector3(0, 100, 100), new Vector3(0, 0, 100), new Vector3(0, 0, -100), new Vector3(0, 100, -100)
		};
		
		void Awake()
		{
			// The start index is random, so several turrets begin their scans at different points.
			PointIndex = Random.Range(0, Points.Length);
			Unit = gameObject.GetComponentAs<IUnit>();
			MainRotator = new Rotator(transform, RotationSpeed, true, false, true, new Vector3(-360, -360, -360), new Vector3(360, 360, 360));
			LeftShoulderRotator = new Rotator(LeftShoulder, RotationSpeed, false, true, true, new Vector3(-360, -360, -360), new Vector3(360, 360, 360));
			RightShoulderRotator = new Rotator(RightShoulder, RotationSpeed, false, true, true, new Vector3(-360, -360, -360), new Vector3(360, 360, 360));
			
			UnitComponents.Set(this);
		}
		
		void Update()
		{
			if (IsIdle)
			{
				// The countdown starts at zero, so the first idle frame picks a target at once.
				// After leaving idle it keeps its leftover value.
				NextPointCountdown -= Time.deltaTime;
				if (NextPointCountdown <= 0)
				{
					NextPointCountdown = NextPointTime;
					PointIndex += 1;
					// Example: an index of 7 steps to 8, which wraps to 0, so the offset becomes
					// (100, 100, 0).
					if (PointIndex >= Points.Length)
					{
						PointIndex = 0;
					}
					
					// The target is fixed relative to where the unit stood when it was picked, and
					// it is only refreshed when the countdown runs out.
					LookAtPoint = Unit.GroundPosition + Points[PointIndex];
				}
				
				// Rotation is applied every frame while idle, so the parts keep turning toward the
				// target between point changes.
				MainRotator.LookAt(LookAtPoint);
				LeftShoulderRotator.LookAt(LookAtPoint);
				RightShoulderRotator.LookAt(LookAtPoint);
			}
		}
		
		public void Idle()
		{
			IsIdle = true;
		}

		/// <summary>
		/// Completion is reported during the call itself.
		/// </summary>
		public void OnCompleteOnce(System.Action callback)
		{
			callback.Invoke();
		}

		public void Run()
		{
			IsIdle = false;
		}

		public void Shot()
		{
			IsIdle = false;
		}

		public void StartAttack()
		{
			IsIdle = false;
		}

		public void StopAttack()
		{
			IsIdle = false;
		}
	
		public void Die()
		{
			IsIdle = false;
		}

		public void SwitchTargetType(LocationArea type)
		{
			IsIdle = false;
		}

		public void SwitchMode(UnitModes mode)
		{
			IsIdle = false;
		}

		public void LegsRun()
		{
			IsIdle = false;
		}

		public void LegsIdle()
		{
			IsIdle = false;
		}
	}
}
