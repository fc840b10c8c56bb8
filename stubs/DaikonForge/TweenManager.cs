// Stand-in for the DaikonForge tween library (DFTween): the hidden object that runs the tweens each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DaikonForge.Tween
{
	/// <summary>
	/// Advances every playing tween once a frame. It lives on a GameObject kept across level loads,
	/// made on the first Play and made again after it has been destroyed; the tweens of a destroyed
	/// manager are stopped.
	/// </summary>
	internal class TweenManager : MonoBehaviour
	{
		static TweenManager Instance;
		static readonly List<TweenBase> Tweens = new List<TweenBase>();

		internal static void Add(TweenBase tween)
		{
			if (Instance == null) {
				var stale = Tweens.ToArray();
				Tweens.Clear();
				foreach (var old in stale)
					old.Stop();

				var managerObject = new GameObject("TweenManager");
				DontDestroyOnLoad(managerObject);
				Instance = managerObject.AddComponent<TweenManager>();
			}
			if (!Tweens.Contains(tween))
				Tweens.Add(tween);
		}

		void Update()
		{
			if (Instance != this)
				return;

			// Callbacks may play, stop or release tweens, so this frame runs over a copy.
			var current = Tweens.ToArray();
			foreach (var tween in current)
				tween.Advance();

			Tweens.RemoveAll(tween => tween.State == TweenState.Stopped);
		}
	}
}
