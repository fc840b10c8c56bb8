/*
 * Dialog-only mission view in which every member returns a promise, and only ShowDefeat's promise
 * carries a value, the DefeatResult. RemoveAllObjectives is its only objective call.
 */
using Evtebex.Async;

namespace Mars.UI
{
    public interface IWildWestBigFishViewPC
    {
        IPromise ShowDestroyTurretsDialog();
        IPromise ShowCaptureWarheadDialog();
        IPromise ShowFactoryDialog();
        IPromise ShowHeroDiedDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowFactoryDestroyedDialog();
        IPromise ShowDefenseDialog();
        IPromise ShowMissionCompleteDialog();
        IPromise ShowReinforcementDialog();
        IPromise ShowMissionTimeOutDialog();
        IPromise RemoveAllObjectives();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
    }
}
