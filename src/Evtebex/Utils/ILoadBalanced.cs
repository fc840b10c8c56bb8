/*
 * Work that FrameLoadBalancer spreads over frames, calling Execute once per cycle.
 */
namespace Evtebex.Utils
{
    public interface ILoadBalanced
    {
        void Execute();
    }
}
