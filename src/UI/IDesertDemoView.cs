/*
 * Four dialog methods, each returning a promise so that calls can be sequenced.
 */
using Evtebex.Async;

namespace Mars.UI
{
    public interface IDesertDemoView
    {
        IPromise ShowFirstDialog();
        IPromise ShowContinueFireDialog();
        IPromise ShowLosesDialogDialog();
        IPromise ShowLastDialogDialog();
    }
}
