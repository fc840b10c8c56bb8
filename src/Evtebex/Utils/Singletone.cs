using System;
using UnityEngine;
using Object = UnityEngine.Object;


namespace Evtebex.Utils {
	/// <summary>
	/// One shared T, made on first use. A component T lives on its own GameObject that is kept
	/// across level loads; a plain class is created with its parameterless constructor.
	/// </summary>
	public static class Singletone<T> where T : class {
		private static T Instance;

		public static T GetInstance() {
			// A destroyed component compares equal to null only as a UnityEngine.Object.
			if (Instance == null || (Instance is Object && (Instance as Object) == null)) {
				Instance = Create();
			}
			return Instance;
		}

		private static T Create() {
			if (!typeof(Component).IsAssignableFrom(typeof(T))) {
				return Activator.CreateInstance<T>();
			}

			var gameObject = new GameObject(typeof(T).Name);
			Object.DontDestroyOnLoad(gameObject);
			return gameObject.AddComponent(typeof(T)) as T;
		}
	}
}
