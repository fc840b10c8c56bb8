/*
 * Keeps a mutable price table per unit type. GetPrice reads it, and SetPrice overwrites or adds an
 * entry, so every later read sees the new price.
 */
using System.Collections.Generic;

namespace Mars
{
	/// <summary>
	/// Unit prices in Karmium, and the switch that opens every mission.
	/// </summary>
	public class Configuration : IConfiguration
	{
		private readonly Dictionary<Units, int> Prices = new Dictionary<Units, int>() {
			{ Units.Marine, 100 },
			{ Units.Bazooka, 150 },
			{ Units.Mortar, 200 },
			{ Units.HumanTurret, 250 },
			{ Units.AntiAircraftGun, 250 },
			{ Units.Kazarma, 300 },
			{ Units.Factory, 400 },
			{ Units.Tank, 400 },
			{ Units.Mech, 450 },
			{ Units.Helicopter, 500 }
		};

		public bool AllMissionsUnlocked { get; set; }

		public int GetPrice(Units unitType)
		{
			int price;
			// A type with no entry, such as either placeholder, costs 0.
			return Prices.TryGetValue(unitType, out price) ? price : 0;
		}

		public void SetPrice(Units unitType, int price)
		{
			Prices[unitType] = price;
		}
	}
}
