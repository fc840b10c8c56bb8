/*
 * An IPlatform that maps scenes and missions to scene names and creates a StandaloneViewFactory
 * over the given resource manager.
 */
using Mars.UI;
using Evtebex.Async;
using Evtebex.Utils;

namespace Mars
{
	public class StandalonePlatform : IPlatform
	{
		IResourceManager Resources;

		public StandalonePlatform(IResourceManager resources)
		{
			Resources = resources;
		}

		public string GetSceneName(Scenes scene)
		{
			var sceneName = string.Empty;
			switch (scene)
			{
				// Campaign and MainMenu load a scene whose name is the enum name followed by PC;
				// every other scene, and every mission, uses the plain enum name.
				case Scenes.Campaign:
					sceneName = scene.GetName() + "PC";
					break;
				case Scenes.MainMenu:
					sceneName = scene.GetName() + "PC";
					break;
				default:
					sceneName = scene.GetName();
					break;
			}

			return sceneName;
		}

		public string GetSceneName(Missions mission)
		{
			var sceneName = mission.GetName();
			
			return sceneName;
		}

		public IViewFactory GetViewFactory()
		{
			return new StandaloneViewFactory(Resources);
		}
	}
}
