using Evtebex.Utils;

namespace Mars
{
	public static partial class CompositionRoot
	{
		/// <summary>
		/// The level's queue of actions that wait for every Awake of the frame.
		/// </summary>
		public static IExecuteManager GetExecuteManager()
		{
			return ForLevel<IExecuteManager>(() => GetLevelScope().AddComponent<ExecuteManager>());
		}
	}
}
