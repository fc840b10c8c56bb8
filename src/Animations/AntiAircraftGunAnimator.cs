/*
 * Gives an anti-aircraft gun an idle sweep. While idle, the look target advances every three
 * seconds through eight fixed offsets from the unit's ground position, wrapping back to the first.
 * The body and both shoulders rotate toward it each frame. All other IAnimator calls turn idling
 * off, and OnCompleteOnce calls its callback straight away.
 */
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Animations
{
	public class AntiAircraftGunAnimator : MonoBehaviour, IAnimator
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
			// The sweep starts at a random offset, so guns placed together don't move in unison.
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
				NextPointCountdown -= Time.deltaTime;
				// Until the countdown expires, the last look target is kept, including one left
				// from an earlier idle period.
				if (NextPointCountdown <= 0)
				{
					NextPointCountdown = NextPointTime;
					PointIndex += 1;
					if (PointIndex >= Points.Length)
					{
						// The eight points repeat in a fixed cycle after the random start.
						PointIndex = 0;
					}
					
					// Each offset is 100 units from the ground position, so the target lies far
					// enough away that small moves of the unit hardly change the aim.
					LookAtPoint = Unit.GroundPosition + Points[PointIndex];
				}
				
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
		/// Completion is reported at once, because this animator plays no timed clip.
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
