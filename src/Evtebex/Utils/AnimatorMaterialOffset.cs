using System.Collections.Generic;
using UnityEngine;


namespace Evtebex.Utils {
	/// <summary>
	/// Scrolls the main texture of shared materials. Every object that asks for the same material
	/// at the same speed gets the same animated copy, so one offset change per frame moves them all;
	/// the asset itself is left untouched. A copy is dropped when its last object is removed.
	/// </summary>
	public class AnimatorMaterialOffset : MonoBehaviour {
		private class Animated {
			public Material Source;
			public Vector2 Speed;
			public Material Material;
			public HashSet<GameObject> Owners = new HashSet<GameObject>();
		}

		private List<Animated> AnimatedList = new List<Animated>();

		public Material AddAnimation(Material material, Vector2 speed, GameObject owner) {
			var animated = AnimatedList.Find(a => a.Source == material && a.Speed == speed);
			if (animated == null) {
				animated = new Animated { Source = material, Speed = speed, Material = new Material(material) };
				AnimatedList.Add(animated);
			}
			animated.Owners.Add(owner);
			return animated.Material;
		}

		public void RemoveAnimation(Material material, Vector2 speed, GameObject owner) {
			var animated = AnimatedList.Find(a => a.Material == material && a.Speed == speed);
			if (animated == null) {
				return;
			}
			animated.Owners.Remove(owner);
			if (animated.Owners.Count == 0) {
				AnimatedList.Remove(animated);
				Destroy(animated.Material);
			}
		}

		private void Update() {
			foreach (var animated in AnimatedList) {
				animated.Material.mainTextureOffset += animated.Speed * Time.deltaTime;
			}
		}
	}
}
