/*
 * Something with an Awake step that its holder calls itself.
 */
namespace Evtebex.Utils
{
    public interface IAwakable
    {
        void Awake();
    }
}
