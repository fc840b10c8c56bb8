using System;
using Mars.Mission;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// The player's progress, kept in PlayerPrefs so that it outlives a run, and the pause of the
	/// game clock.
	/// </summary>
	public class Game : IGame
	{
		private const string FirstPlayKey = "IsFirstPlay";
		private const string HeadMissionKey = "HeadMission";
		private const string JustUnlockedKey = "HeadMissionJustUnlocked";
		private const string LastPlayedMissionKey = "LastPlayedMission";

		public event Action Paused = () => {};
		public event Action Resumed = () => {};

		public bool IsFirstPlay
		{
			get { return PlayerPrefs.GetInt(FirstPlayKey, 1) == 1; }
			set { PlayerPrefs.SetInt(FirstPlayKey, value ? 1 : 0); }
		}

		public HeadMission HeadMission
		{
			get { return new HeadMission((Missions)PlayerPrefs.GetInt(HeadMissionKey, 0), PlayerPrefs.GetInt(JustUnlockedKey, 0) == 1); }
			set
			{
				PlayerPrefs.SetInt(HeadMissionKey, (int)value.Mission);
				PlayerPrefs.SetInt(JustUnlockedKey, value.JustUnlocked ? 1 : 0);
			}
		}

		/// <summary>
		/// Starting the head mission makes it no longer new.
		/// </summary>
		public Missions LastPlayedMission
		{
			get { return (Missions)PlayerPrefs.GetInt(LastPlayedMissionKey, 0); }
			set
			{
				PlayerPrefs.SetInt(LastPlayedMissionKey, (int)value);
				if (value == HeadMission.Mission) {
					HeadMission = new HeadMission(value, false);
				}
			}
		}

		public bool SkipBriefing { get; set; }

		public void Pause()
		{
			Time.timeScale = 0;
			Paused();
		}

		public void Resume()
		{
			Time.timeScale = 1;
			Resumed();
		}

		/// <summary>
		/// Winning the head mission unlocks the one after it; winning an earlier one unlocks nothing.
		/// </summary>
		public void UnlockNextMission(Missions current)
		{
			var next = current + 1;
			if (current != HeadMission.Mission || !Enum.IsDefined(typeof(Missions), next)) return;
			HeadMission = new HeadMission(next, true);
		}
	}
}
