/*
 * Names forty unit types, valued 0 to 39 by position, used by IUnit.UnitType, pricing, production
 * and repository queries.
 */
namespace Mars
{
    public enum Units
    {
        Dyno,
        Hunter,
        Warrior,
        AlienAntenna,
        AlienFactory,
        AlienGenerator,
        AlienTurret,
        AlienAirTurret,
        AlienLab,
        AlienWall,
        Pterosaur,
        Marine,
        Bazooka,
        Mortar,
        Tank,
        Mech,
        Helicopter,
        Kazarma,
        Factory,
        HumanTurret,
        HumanWall,
        AntiAircraftGun,
        CommandCenter,
        HumanLaboratory,
        /// <summary>
        /// AlienGunAntiunit sits after the human entries at 24, away from the other alien types.
        /// </summary>
        AlienGunAntiunit,

        /// <summary>
        /// Bonus containers take values 25 to 28.
        /// </summary>
        BlueBonusContainer,
        GreenBonusContainer,
        OrangeBonusContainer,
        WhiteBonusContainer,

        /// <summary>
        /// Hero entries and AlienTransport take values 29 to 34.
        /// </summary>
        MarineHero,
        HelicopterHero,
        BazookaHero,
        TankHero,
        MechHero,
        AlienTransport,

        TurretPlaceholder,
        BuildingPlaceholder,

		Ghost,

		Leader,

		IceBlock
	}
}
