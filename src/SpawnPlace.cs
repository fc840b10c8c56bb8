/*
 * Hands out spawn positions in turn from a list of points and can reserve space at one before it
 * is used. Awake sets itself as the SpawnPlace of the IUnitFactory on the same object.
 * PreparePoint grows a pooled capsule collider's radius from zero to spaceSize over duration, then
 * hides the collider and resolves with the position.
 */
using UnityEngine;
using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Collections;
using Evtebex.Utils;
using DaikonForge.Tween;

namespace Mars
{
	public class SpawnPlace : MonoBehaviour, ISpawnPlace
	{
		public List<Transform> SpawnPointList = new List<Transform>();
		int SpawnedCount;

		IResourceManager ResourceManager;

		void Awake()
		{
			ResourceManager = CompositionRoot.GetResourceManager();

			var spawnPoint = gameObject.GetComponentAs<IUnitFactory>();
			spawnPoint.SpawnPlace = this;
		}

		public Vector3 GetPoint()
		{
			// The counter rises before the modulo, so with three points the calls return indices
			// 1, 2, 0, 1 and so on; an empty list throws DivideByZeroException.
			SpawnedCount++;
			var spawnPointIndex = SpawnedCount % SpawnPointList.Count;
			var vector3 = SpawnPointList[spawnPointIndex].position;

			return vector3;
		}

		public IPromise<Vector3> PreparePoint(float duration, float spaceSize)
		{
			var deferred = new Deferred<Vector3>();
			var position = GetPoint();
			var collider = ResourceManager.GetFromPool<BuildColliders, CapsuleCollider>(BuildColliders.StandartBuildCollider);
			collider.transform.position = position;
			collider.transform.rotation = transform.rotation;
			collider.TweenProperty<float>("radius")
				.SetAutoCleanup(true)
				.SetDuration(duration)
				.SetStartValue(0)
				.SetEndValue(spaceSize)
				.OnCompleted(tween => {
					collider.gameObject.SetActive(false);
					deferred.Resolve(position);
				})
				.Play();

			return deferred;
		}
	}
}
