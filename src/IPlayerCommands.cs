/*
 * Declares commands returning promises for focus fire on a unit and for plain or aggressive moves
 * to a point marker.
 */
using Mars.Mission;
using Evtebex.Async;

namespace Mars
{
    public interface IPlayerCommands
    {
        IPromise WaitFocusFire(IUnit target);

        IPromise WaitMove(IPointMarker marker);

        IPromise WaitAggressiveMove(IPointMarker marker);
    }
}
