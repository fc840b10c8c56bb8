/*
 * A component whose Show and Hide each return a promise.
 */
namespace Evtebex.UI
{
    public interface ITweenComponent
    {
        Async.IPromise Show();

        Async.IPromise Hide();
    }
}
