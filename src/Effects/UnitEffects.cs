/*
 * Unit effect kinds: four health-restore variants and one beam effect, valued 0 to 4.
 */
namespace Mars.Effects
{
    public enum UnitEffects
    {
        HelicopterHealthRestore,
        MarineHealthRestore,
        TankHealthRestore,
        MechHealthRestore,
        AlienRadioTowerBeamEffect,
    }
}
