/*
 * Declares a single parameterless Set call.
 */
namespace Mars
{
    public interface IChannelVolume
    {
        void Set();
    }
}
