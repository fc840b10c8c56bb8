/*
 * Gives an anti-unit gun an idle scanning motion using the main body and the barrel. While idle, a
 * three-second countdown advances through eight fixed offsets around the unit's ground position,
 * and both rotators turn toward the current point each frame. Every other IAnimator call ends the
 * scan, and OnCompleteOnce runs its callback at once.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Animations
{
	public class AlienGunAntiunitAnimator : MonoBehaviour, IAnimator
	{
		const float RotationSpeed = 1.0f;
		const float NextPointTime = 3f;
		
		public Transform Barrel;

		IUnit Unit;
		Rotator MainRotator;
		Rotator BarrelRotator;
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
			// A random starting index keeps several guns from scanning in step.
			PointIndex = Random.Range(0, Points.Length);
			Unit = gameObject.GetComponentAs<IUnit>();
			MainRotator = new Rotator(transform, RotationSpeed, true, false, true, new Vector3(-360, -360, -360), new Vector3(360, 360, 360));
			BarrelRotator = new Rotator(Barrel, RotationSpeed, false, true, true, new Vector3(-360, -360, -360), new Vector3(360, 360, 360));
			
			UnitComponents.Set(this);
		}
		
		void Update()
		{
			if (IsIdle)
			{
				NextPointCountdown -= Time.deltaTime;
				if (NextPointCountdown <= 0)
				{
					// Example: with deltaTime 0.02 the countdown of 3 runs out after about 150
					// idle frames, and then the next offset is chosen.
					NextPointCountdown = NextPointTime;
					PointIndex += 1;
					if (PointIndex >= Points.Length)
					{
						PointIndex = 0;
					}
					
					// The look point is based on the ground position at the moment the point is
					// picked, not updated as the unit moves.
					LookAtPoint = Unit.GroundPosition + Points[PointIndex];
				}
				
				MainRotator.LookAt(LookAtPoint);
				BarrelRotator.LookAt(LookAtPoint);
			}
		}
		
		public void Idle()
		{
			IsIdle = true;
		}

		/// <summary>
		/// There is no clip to wait for, so the caller is told at once that the animation is
		/// complete.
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
