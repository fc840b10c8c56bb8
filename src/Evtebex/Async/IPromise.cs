/*
 * A chainable promise contract: every method returns a promise, and the generic form adds a Done
 * callback taking T.
 */
namespace Evtebex.Async
{
    public interface IPromise
    {
        IPromise Done( System.Action callback );
        IPromise Fail( System.Action callback );
        IPromise Always( System.Action callback );

        IPromise Then( System.Func<IPromise> next );
        IPromise AddDisposer( IDisposer disposer );
    }

    public interface IPromise<T> : IPromise
    {
        IPromise<T> Done( System.Action<T> callback );
    }
}
