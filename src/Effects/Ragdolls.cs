/*
 * Enumerates ragdoll kinds. BazookaHeroRagdoll is the only member, with value 0.
 */
namespace Mars.Effects
{
    public enum Ragdolls
    {
        BazookaHeroRagdoll,
    }
}
