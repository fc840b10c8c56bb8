/*
 * Declares control of a settable Unity Camera: enabling, zoom by value or delta, moving by delta,
 * to a point or towards it capped by maxDelta, a timed promise move, slide inertia and unit
 * following.
 */
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
	public interface IGameCamera
	{
		Camera MainCamera { get; set; }

		void Enable();

		void Disable();

		void SetZoom(float zoom);

		void ZoomBy(float delta);

		void Move(Vector2 delta);

		void MoveTo(Vector3 worldPosition);

		void MoveTowards(Vector3 worldPosition, float maxDelta);

		IPromise AnimatedMoveTo(Vector3 point, float duration);

		void StartSlideInertion();

		void StopSlideInertion();

		void StopFollow();

		void FollowUnit(IUnit unit);
	}
}
