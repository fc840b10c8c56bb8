/*
 * Removes its whole game object as soon as the component wakes.
 */
using UnityEngine;

namespace TerrainBuilder {
	public class DestroyOnAwake : MonoBehaviour {

		private void Awake() {
			Destroy(gameObject);
		}
	}
}
