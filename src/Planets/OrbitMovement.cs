/*
 * Rotates the planet view through the scene's horizontal and vertical movers and registers itself
 * with CompositionRoot. Dragging calls ManualRotate, which applies each screen delta at once and
 * keeps a smoothed copy; EndManualRotation hands that copy over as inertia. RotateTo sets a target
 * that the view eases toward. Update applies the decaying inertia every frame, then the eased step
 * toward any target.
 */
using Mars;
using UnityEngine;

namespace Mars.Planets
{
	public class OrbitMovement : MonoBehaviour, IOrbitMovement
	{
		public const float HorizontalSpeed = 90.0f;
		public const float VerticalSpeed = 90.0f;
		public const float InertionVelocity = 3.0f;
		public const float MoveToTargetSpeedLerp = 2.0f;
		public const float MoveToTargetApprox = 0.005f;

		private void Awake()
		{
			HorizontalMover = FindObjectOfType<PlanetHorizontalMover>();
			VerticalMover = FindObjectOfType<PlanetVerticalMover>();

			CompositionRoot.SetOrbitMovement(this);
		}

		private void Update()
		{
			// Inertia loses deltaTime * 3 of its value each frame, e.g. 6 percent at deltaTime
			// 0.02.
			InertionAngles = Vector2.Lerp(InertionAngles, Vector2.zero, Time.deltaTime * OrbitMovement.InertionVelocity);

			VerticalMover.Rotate(InertionAngles.y);
			HorizontalMover.Rotate(InertionAngles.x);

			if (IsMoving)
			{
				var angleX = Target.x - VerticalMover.AngleX;
				var angleY = Target.y - HorizontalMover.AngleY;

				// Each frame covers 2 * deltaTime of the remaining angle; moving stops once both
				// components are within 0.005 degrees.
				VerticalMover.Rotate(Mathf.Lerp(0, angleX, MoveToTargetSpeedLerp * Time.deltaTime));
				HorizontalMover.Rotate(Mathf.Lerp(0, angleY, MoveToTargetSpeedLerp * Time.deltaTime));

				if (Mathf.Abs(angleX) < MoveToTargetApprox && Mathf.Abs(angleY) < MoveToTargetApprox)
				{
					IsMoving = false;
				}
			}
		}

		public void ManualRotate(Vector2 screenDelta)
		{
			InertionAngles = Vector2.zero;
			IsMoving = false;

			TargetAngles = ScreenDeltaToAngles(screenDelta);

			HorizontalMover.Rotate(TargetAngles.x);
			VerticalMover.Rotate(TargetAngles.y);

			// PotentialAngles moves 10 percent toward the latest delta per call, so the release
			// inertia reflects the last few drags rather than one jerky frame.
			PotentialAngles = Vector2.Lerp(PotentialAngles, TargetAngles, 0.1f);
		}

		public void EndManualRotation(Vector2 screenDelta)
		{
			InertionAngles = PotentialAngles;
			PotentialAngles = Vector2.zero;
		}

		public void RotateTo(Vector2 euler)
		{
			Target = euler;

			// Each component is shifted by 360 at most once, so a value such as 270 becomes -90.
			if (Target.x > 180.0f)
			{
				Target.x -= 360.0f;
			}

			if (Target.x < -180.0f)
			{
				Target.x += 360.0f;
			}

			if (Target.y > 180.0f)
			{
				Target.y -= 360.0f;
			}

			if (Target.y < -180.0f)
			{
				Target.y += 360.0f;
			}

			IsMoving = true;
		}

		private Vector2 ScreenDeltaToAngles(Vector2 screenDelta)
		{
			return new Vector2
			{
				x = screenDelta.x * VerticalSpeed * (1.0f + Mathf.Abs(VerticalMover.AngleX) / 45.0f),
				y = screenDelta.y * HorizontalSpeed
			};
		}

		private float MoveVelocity = 0.0f;

		private PlanetHorizontalMover HorizontalMover;
		private PlanetVerticalMover VerticalMover;

		private Vector2 Target;
		private Vector2 TargetAngles;
		private Vector2 InertionAngles;
		private Vector2 PotentialAngles;
		private bool IsMoving = false;
	}
}
