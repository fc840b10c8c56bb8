namespace Evtebex.Utils
{
    public interface ITimers
    {
        /// <summary>
        /// Resolves once the given seconds of game time have passed.
        /// </summary>
        Async.IPromise Wait( float seconds );
    }
}
