using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Mission events: each one is written to the log.
	/// </summary>
	public class BaseAnalytics : IAnalytics
	{
		public virtual void StartMission(Missions mission)
		{
			Debug.Log("Mission started: " + mission);
		}

		public virtual void WinMission(Missions mission)
		{
			Debug.Log("Mission won: " + mission);
		}

		public virtual void DefeatMission(Missions mission)
		{
			Debug.Log("Mission lost: " + mission);
		}
	}
}
