/*
 * Minimal effect contract with play, stop and reset, without parameters or results.
 */
namespace Mars.Effects
{
    public interface IEffect
    {
        void Play();
        void Stop();
        void Reset();
    }
}
