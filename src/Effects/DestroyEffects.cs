/*
 * Enumerates destruction effect kinds. Values are implicit and start at 0 in declaration order, so
 * inserting a member shifts every later value.
 */
namespace Mars.Effects
{
    public enum DestroyEffects
    {
        PterosaurExplosion,
        HelicopterExplosion,
        HelicopterHeroExplosion,
        HumanTurretExplosion,
        AlienTurretExplosion,
        AlienAirTurretExplosion,
        AlienGunAntiunitExplosion,
        HumanAirTurretExplosion,
        KazarmaExplosion,
        FactoryExplosion,
        CommandCenterExplosion,
        AlienAntennaExplosion,
        AlienFactoryExplosion,
        AlienGeneratorExplosion,
        AlienLabExplosion,
        AlienWallExplosion,
        HumanWallExplosion,
        HumanLaboratoryExplosion,
        /// <summary>
        /// The trailing comma is legal C#. Appending a member here leaves all earlier values
        /// unchanged.
        /// </summary>
        AlienTransportExplosion,
    }
}
