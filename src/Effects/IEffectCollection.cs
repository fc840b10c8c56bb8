/*
 * Accepts effects through a single Add method; nothing else is exposed.
 */
namespace Mars.Effects
{
    public interface IEffectCollection
    {
        void Add(IEffect effect);
    }
}
