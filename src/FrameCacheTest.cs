/*
 * Reads Item.Position.Value one million times in every frame's Update.
 */
using UnityEngine;
using Evtebex.Utils;

public class FrameCacheTest : MonoBehaviour {

	public FrameCacheTestItem Item;

	const int TestCount = 1000000;

	private void Update() {
		for (int i = 0; i < TestCount; i++) {
			var myValue = Item.Position.Value;
		}
	}
}
