using UnityEngine;
using UnityEngine.UI;


namespace Evtebex.Utils {
	/// <summary>
	/// Counts rendered frames and writes the frames per second, averaged over UpdateInterval
	/// seconds of real time, to the Text on the same object.
	/// </summary>
	public class FPSLabel : MonoBehaviour {
		public float UpdateInterval = 0.5f;

		private Text Label;
		private int Frames;
		private float Elapsed;

		private void Awake() {
			Label = GetComponent<Text>();
		}

		private void Update() {
			Frames++;
			Elapsed += Time.unscaledDeltaTime;

			if (Elapsed < UpdateInterval) {
				return;
			}

			var fps = Frames / Elapsed;
			if (Label != null) {
				Label.text = fps.ToString("0") + " FPS";
			}
			Frames = 0;
			Elapsed = 0;
		}
	}
}
