/*
 * Ten promise-returning dialog calls for hero losses, base loss, timeout and the end screens.
 * ShowDefeat returns a plain promise with no DefeatResult.
 */
using Evtebex.Async;

namespace Mars.UI
{
    public interface IWinterFinalView
    {
        IPromise ShowDestroyAlienTransportDialog();
        IPromise ShowAlienTransportDestroyedDialog();
        IPromise ShowHelicopterHeroDeadDialog();
        IPromise ShowTankHeroDeadDialog();
        IPromise ShowMarineHeroDeadDialog();
        IPromise ShowMechHeroDeadDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowTimeOutDialog();
        IPromise ShowVictory();
        IPromise ShowDefeat();
    }
}
