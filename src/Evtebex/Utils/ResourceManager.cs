using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Evtebex.Utils {
	/// <summary>
	/// Loads through Resources from "&lt;enum type name&gt;/&lt;value name&gt;" and keeps one pool per path.
	/// A pooled instance is free again once it has been deactivated.
	/// </summary>
	public class ResourceManager : IResourceManager {
		private readonly Dictionary<string, List<GameObject>> Pools = new Dictionary<string, List<GameObject>>();

		public GameObject GetFromPool<TEnum>(TEnum value) {
			var pool = GetPool(GetPath(value));

			for (int i = 0; i < pool.Count; i++) {
				var item = pool[i];
				// Instances destroyed by a level load stay in the pool as null-equal objects.
				if (item == null) {
					pool.RemoveAt(i);
					i--;
					continue;
				}
				if (!item.activeSelf) {
					item.SetActive(true);
					return item;
				}
			}

			var instance = CreatePrefabInstance(value);
			pool.Add(instance);
			return instance;
		}

		public TC GetFromPool<TEnum, TC>(TEnum value) {
			return GetFromPool(value).GetComponentAs<TC>();
		}

		public GameObject CreatePrefabInstance<TEnum>(TEnum value) {
			var prefab = Resources.Load<GameObject>(GetPath(value));
			return Object.Instantiate(prefab) as GameObject;
		}

		public TC CreatePrefabInstance<TEnum, TC>(TEnum value) {
			return CreatePrefabInstance(value).GetComponentAs<TC>();
		}

		public AnimationClip LoadAnimationClip<TEnum>(TEnum value) {
			return Resources.Load<AnimationClip>(GetPath(value));
		}

		public void WarmAll<TEnum>() {
			foreach (TEnum value in Enum.GetValues(typeof(TEnum))) {
				var instance = CreatePrefabInstance(value);
				instance.SetActive(false);
				GetPool(GetPath(value)).Add(instance);
			}
		}

		private List<GameObject> GetPool(string path) {
			List<GameObject> pool;
			if (!Pools.TryGetValue(path, out pool)) {
				pool = new List<GameObject>();
				Pools.Add(path, pool);
			}
			return pool;
		}

		private static string GetPath<TEnum>(TEnum value) {
			return typeof(TEnum).Name + "/" + value.ToString();
		}
	}
}
