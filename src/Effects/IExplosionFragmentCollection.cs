/*
 * Accepts explosion fragments through a single Add method; nothing else is exposed.
 */
namespace Mars.Effects
{
    public interface IExplosionFragmentCollection
    {
        void Add(IExplosionFragment fragment);
    }
}
