using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Maps each unit type to the area it occupies: ground units and buildings are ground, and the
	/// three flying types are air. Any type without a case throws.
	/// </summary>
	public static class TargetTypeMaper
	{
		public static LocationArea Get(Units itemType)
		{
			switch (itemType)
			{
			case Units.Dyno:
			case Units.Hunter:
			case Units.Warrior:
			case Units.AlienAntenna:
			case Units.AlienFactory:
			case Units.AlienGenerator:
			case Units.AlienTurret:
			case Units.AlienAirTurret:
			case Units.AlienLab:
			case Units.AlienWall:
			case Units.Marine:
			case Units.Bazooka:
			case Units.Mortar:
			case Units.Tank:
			case Units.Mech:
			case Units.Kazarma:
			case Units.Factory:
			case Units.HumanTurret:
			case Units.HumanWall:
			case Units.AntiAircraftGun:
			case Units.CommandCenter:
			case Units.HumanLaboratory:
			case Units.AlienGunAntiunit:
			case Units.BazookaHero:
			case Units.TankHero:
			case Units.MechHero:
				return LocationArea.Ground;
			case Units.Pterosaur:
			case Units.Helicopter:
			case Units.HelicopterHero:
				return LocationArea.Air;
			// A Units value that is missing from both lists lands here, so each new unit type
			// needs a case before it can be looked up.
			default:
				throw new UnityException("No binding for this type!");
			}
		}
	}
}
