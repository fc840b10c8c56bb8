/*
 * Android platform service: scene names come straight from each enum's GetName, and every
 * GetViewFactory call builds a new AndroidViewFactory over the injected resource manager.
 */
using Mars.UI;
using Evtebex.Utils;


namespace Mars
{
	public partial class AndroidPlatform : IPlatform
	{
		IResourceManager Resources;
		
		public AndroidPlatform(IResourceManager resources)
		{
			Resources = resources;
		}

		public string GetSceneName(Missions mission)
		{
			var name = mission.GetName();
			return name;
		}

		public string GetSceneName(Scenes scene)
		{
			var name = scene.GetName();
			return name;
		}

		public IViewFactory GetViewFactory()
		{
			return new AndroidViewFactory(Resources);
		}
	}
}
