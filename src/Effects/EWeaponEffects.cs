/*
 * Single-member enum of weapon effect kinds. RedEnergyBeam has value 0.
 */
namespace Mars.Effects
{
    public enum EWeaponEffects
    {
        RedEnergyBeam,
    }
}
