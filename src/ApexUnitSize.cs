namespace Mars
{
	/// <summary>
	/// The size class of each unit as Apex attribute bits. The bits match the exception masks of
	/// ObstacleStatic: a small unit ignores the medium and big obstacles, a medium unit the big
	/// ones, and a big unit keeps clear of all three.
	/// </summary>
	public static class ApexUnitSize
	{
		private const int SMALL = 1;
		private const int MEDIUM = 2;
		private const int BIG = 4;

		public static int GetFlag(Units unitType)
		{
			switch (unitType)
			{
				case Units.Hunter:
				case Units.Warrior:
				case Units.Ghost:
				case Units.Marine:
				case Units.Bazooka:
				case Units.Mortar:
				case Units.MarineHero:
				case Units.BazookaHero:
					return SMALL;

				case Units.Dyno:
				case Units.Leader:
				case Units.Tank:
				case Units.TankHero:
				case Units.Mech:
				case Units.MechHero:
					return MEDIUM;

				default:
					return BIG;
			}
		}
	}
}
