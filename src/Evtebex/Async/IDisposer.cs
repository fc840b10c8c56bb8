namespace Evtebex.Async
{
    /// <summary>
    /// Something released when the promise it was added to settles (see IPromise.AddDisposer).
    /// </summary>
    public interface IDisposer
    {
        void Dispose();
    }
}
