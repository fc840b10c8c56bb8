/*
 * Radar that tracks a fixed list of nine unit types, built once in the constructor and handed to
 * AbstractRadar through the TrackedUnits override.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mars
{
	public class AlienTrapRadar : AbstractRadar
	{
		List<Units> FTrackedUnits;

		public AlienTrapRadar()
		{
			FTrackedUnits = new UnitTypeList
			{
				Units.Bazooka,
				Units.Marine,
				Units.Mech,
				Units.Mortar,
				Units.Tank,
				Units.BazookaHero,
				Units.MarineHero,
				Units.MechHero,
				Units.TankHero
			};
		}
		
		override
		protected List<Units> TrackedUnits
		{	
			get
			{
				return FTrackedUnits;
			}
		}
	}
}
