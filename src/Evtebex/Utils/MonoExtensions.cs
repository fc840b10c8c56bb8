using UnityEngine;


namespace Evtebex.Utils {
	public static class MonoExtensions {
		/// <summary>
		/// The first component of the object that is a T, else of its nearest parent that has one
		/// (a prefab's parts find their collection, a collider's object its unit); T may be an
		/// interface. Null when there is none.
		/// </summary>
		public static T GetComponentAs<T>(this GameObject gameObject) {
			for (var t = gameObject.transform; t != null; t = t.parent) {
				foreach (var component in t.GetComponents<Component>()) {
					if (component is T) {
						return (T)(object)component;
					}
				}
			}
			return default(T);
		}

		public static T GetComponentAs<T>(this Component component) {
			return component.gameObject.GetComponentAs<T>();
		}

		/// <summary>
		/// Adds a new T to the object on every call.
		/// </summary>
		public static T MakeComponent<T>(this GameObject gameObject) where T : Component {
			return gameObject.AddComponent<T>();
		}

		/// <summary>
		/// Adds a new T to the component's object on every call.
		/// </summary>
		public static T MakeComponent<T>(this Component component) where T : Component {
			return component.gameObject.AddComponent<T>();
		}

		/// <summary>
		/// A new GameObject, named after T, carrying a new T.
		/// </summary>
		public static T MakeComponent<T>() where T : Component {
			var gameObject = new GameObject(typeof(T).Name);
			return gameObject.AddComponent<T>();
		}

		/// <summary>
		/// The object's T, added first if the object has none.
		/// </summary>
		public static T AddMissingComponent<T>(this GameObject gameObject) where T : Component {
			var component = gameObject.GetComponent<T>();
			if (component == null) {
				component = gameObject.AddComponent<T>();
			}
			return component;
		}
	}
}
