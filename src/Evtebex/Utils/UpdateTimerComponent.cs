using System.Collections.Generic;
using UnityEngine;


namespace Evtebex.Utils {
	/// <summary>
	/// Ticks the UpdateTimers made for its GameObject, once per frame.
	/// </summary>
	public class UpdateTimerComponent : MonoBehaviour {
		private readonly List<UpdateTimer> Items = new List<UpdateTimer>();

		public void Add(UpdateTimer timer) {
			Items.Add(timer);
		}

		private void Update() {
			var deltaTime = Time.deltaTime;
			for (int i = 0; i < Items.Count; i++) {
				Items[i].Tick(deltaTime);
			}
		}
	}
}
