/*
 * Holds a single member, VolumetricExplosion, whose value is 0.
 */
namespace Mars
{
    public enum Collection
    {
		VolumetricExplosion

    }
}
