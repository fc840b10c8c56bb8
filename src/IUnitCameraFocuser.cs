/*
 * Declares a camera focus action that returns a promise.
 */
using Evtebex.Async;

namespace Mars
{
    public interface IUnitCameraFocuser
    {
        IPromise FocusCamera();
    }
}
