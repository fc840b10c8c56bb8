// Stand-in for the Camera Path Animator asset's CameraPathAnimator (global namespace): a plain replacement written from the game's calls.
using UnityEngine;

/// <summary>
/// Flies its animated object (the main camera when none is set) along its path, from start to
/// end, over duration seconds, facing the way it travels. When it reaches the end it raises
/// AnimationFinishedEvent.
/// </summary>
public class CameraPathAnimator : MonoBehaviour
{
	public delegate void AnimationFinishedEventHandler();

	public event AnimationFinishedEventHandler AnimationFinishedEvent;

	/// <summary>
	/// The path; when null, the BezierCurve on this object.
	/// </summary>
	public BezierCurve path;

	public Transform animationObject;

	public float duration = 2f;

	private float _elapsed;

	public bool isPlaying { get; private set; }

	/// <summary>
	/// Starts the flight from the beginning; while it is playing, Play changes nothing.
	/// </summary>
	public void Play()
	{
		isPlaying = true;
		MoveTo(Progress());
	}

	/// <summary>
	/// Stops the flight; the next Play starts from the beginning.
	/// </summary>
	public void Stop()
	{
		isPlaying = false;
		_elapsed = 0f;
	}

	private void Update()
	{
		if (!isPlaying)
		{
			return;
		}

		_elapsed += Time.deltaTime;
		var t = Progress();
		MoveTo(t);

		if (t >= 1f)
		{
			isPlaying = false;
			_elapsed = 0f;
			if (AnimationFinishedEvent != null)
			{
				AnimationFinishedEvent();
			}
		}
	}

	private float Progress()
	{
		return duration > 0f ? Mathf.Clamp01(_elapsed / duration) : 1f;
	}

	private void MoveTo(float t)
	{
		var curve = path;
		if (curve == null)
		{
			var curves = GetComponents<BezierCurve>();
			curve = curves.Length > 0 ? curves[0] : null;
		}

		var target = animationObject;
		if (target == null && Camera.main != null)
		{
			target = Camera.main.transform;
		}

		if (curve == null || target == null)
		{
			return;
		}

		var position = curve.GetPointAt(t);

		// The heading is taken from a point a little further on (or behind, at the end).
		var step = 0.01f;
		var heading = t + step <= 1f
			? curve.GetPointAt(t + step) - position
			: position - curve.GetPointAt(t - step);

		target.position = position;
		if (heading.sqrMagnitude > 1E-08f)
		{
			target.rotation = Quaternion.LookRotation(heading);
		}
	}
}
