/*
 * Builds two FrameCache getters for the object's position: Position reads through the stored
 * Transform field, the other through the transform property on each call.
 */
using UnityEngine;
using Evtebex.Utils;

public class FrameCacheTestItem : MonoBehaviour {
	public Transform Transform;
	public FrameCache<Vector3> Position;
	public FrameCache<Vector3> NoTransformCachePosition;

	private void Awake() {
		Transform = transform;
		NoTransformCachePosition = new FrameCache<Vector3>( () => { return transform.position; });
		Position = new FrameCache<Vector3>(() => { return Transform.position; });
	}
}
