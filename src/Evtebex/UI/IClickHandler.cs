/*
 * A click handler whose WaitForClick returns a promise, with Reset beside it.
 */
namespace Evtebex.UI
{
    public interface IClickHandler
    {
        void Reset();
        Async.IPromise WaitForClick();
    }
}
