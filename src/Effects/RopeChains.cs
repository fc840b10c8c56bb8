/*
 * Rope chain segment roles in order: Root is 0, Child is 1, End is 2.
 */
namespace Mars.Effects
{
    public enum RopeChains
    {
        Root,
        Child,
        End,
    }
}
