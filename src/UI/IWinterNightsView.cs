/*
 * Eleven promise-returning dialog calls. As in IWinterFinalView, ShowDefeat returns a plain
 * promise, so no DefeatResult reaches the caller.
 */
using Evtebex.Async;

namespace Mars.UI
{
    public interface IWinterNightsView
    {
        IPromise ShowDefenseBaseDialog();
        IPromise ShowAffirmativeDialog();
        IPromise ShowAlienBaseDestroyedDialog();
        IPromise ShowHelicopterHeroDeadDialog();
        IPromise ShowTankHeroDeadDialog();
        IPromise ShowMarineHeroDeadDialog();
        IPromise ShowMechHeroDeadDialog();
        IPromise ShowTimeOutDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowVictory();
        IPromise ShowDefeat();
    }
}
