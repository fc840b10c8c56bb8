namespace Mars.Mission
{
	/// <summary>
	/// The furthest mission the player may start, and whether it was unlocked by the last win.
	/// </summary>
	public class HeadMission
	{
		public Missions Mission { get; private set; }
		public bool JustUnlocked { get; private set; }

		public HeadMission(Missions mission, bool justUnlocked)
		{
			Mission = mission;
			JustUnlocked = justUnlocked;
		}
	}
}
