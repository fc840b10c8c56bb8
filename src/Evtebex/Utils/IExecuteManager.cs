using System;


namespace Evtebex.Utils {
	public interface IExecuteManager {
		/// <summary>
		/// Runs the action once every object woken in this frame has had its Awake.
		/// </summary>
		void RunOnLastAwake(Action action);
	}
}
