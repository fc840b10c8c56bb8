using System;
using Mars;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The start: does the engine's part for the first scene. It declares the project's layers, puts the
	/// scene's start object (Starter, or StartScene when named) in the scene, runs frames until a level is
	/// loaded, and prints what the start did. The engine stand-in's Debug.Log writes to stdout. A second argument,
	/// Android, makes the engine report the Android platform, as the mobile build does.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			var start = args.Length > 0 ? args[0] : "Starter";
			var type = start == "StartScene" ? typeof(StartScene) : start == "Starter" ? typeof(Starter) : null;
			if (type == null) {
				Console.WriteLine("Unknown start script: " + start + " (Starter or StartScene)");
				return 1;
			}
			if (args.Length > 1) {
				if (args[1] != "Android") {
					Console.WriteLine("Unknown platform: " + args[1] + " (Android, or none for the PC)");
					return 1;
				}
				Application.platform = RuntimePlatform.Android;
			}
			foreach (Layers layer in Enum.GetValues(typeof(Layers))) {
				LayerMask.SetLayerName((int)layer, layer.ToString());
			}

			Console.WriteLine("Scene start: " + start + " on " + Application.platform);
			new GameObject(start).AddComponent(type);
			while (Application.loadedLevelName == "" && Time.time < 10f) {
				Frames.Run(1, 1f / 30f);
			}
			Console.WriteLine("Quality level: " + QualitySettings.GetQualityLevel());
			Console.WriteLine("Resolution: " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? ", full screen" : ", windowed"));
			Console.WriteLine("Level " + Application.loadedLevelName + " loaded after " + Time.time.ToString("0.00") + " s");
			return Application.loadedLevelName == "" ? 1 : 0;
		}
	}
}
