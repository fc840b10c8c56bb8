using System.Collections.Generic;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Shown while a level loads, and kept across levels. Views handed to KeepOnCanvas stay on its
	/// canvas through the load until ClearCanvasKeeper removes them.
	/// </summary>
	public class LoadingScreen : MonoBehaviour
	{
		public RectTransform Canvas;

		private IPlatform Platform;
		private readonly List<Transform> Kept = new List<Transform>();

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			Platform = CompositionRoot.GetPlatform();
		}

		public void LoadLevel(Scenes scene)
		{
			Load(Platform.GetSceneName(scene));
		}

		public void LoadMission(Missions mission)
		{
			Load(Platform.GetSceneName(mission));
		}

		private void Load(string sceneName)
		{
			gameObject.SetActive(true);
			Application.LoadLevel(sceneName);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void KeepOnCanvas(Transform view)
		{
			view.SetParent(Canvas, true);
			Kept.Add(view);
		}

		public void ClearCanvasKeeper()
		{
			foreach (var view in Kept) {
				if (view != null) Destroy(view.gameObject);
			}
			Kept.Clear();
		}
	}
}
