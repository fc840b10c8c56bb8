// Stand-in for the Bezier curve asset's BezierCurve (global namespace): a plain replacement written from the game's calls.
using UnityEngine;

/// <summary>
/// A Bezier curve over its control points, given in the object's local space. The curve starts
/// at the first point and ends at the last; the points between pull it toward themselves.
/// </summary>
public class BezierCurve : MonoBehaviour
{
	public Vector3[] points = new Vector3[0];

	/// <summary>
	/// The world position on the curve at t, from 0 (the first point) to 1 (the last point).
	/// With no points it is the object's position.
	/// </summary>
	public Vector3 GetPointAt(float t)
	{
		if (points == null || points.Length == 0)
		{
			return transform.position;
		}

		t = Mathf.Clamp01(t);

		// De Casteljau: repeated linear interpolation between neighbouring points.
		var work = (Vector3[])points.Clone();
		for (int count = work.Length - 1; count > 0; count--)
		{
			for (int i = 0; i < count; i++)
			{
				work[i] = Vector3.Lerp(work[i], work[i + 1], t);
			}
		}

		return transform.TransformPoint(work[0]);
	}
}
