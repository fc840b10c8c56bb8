/*
 * Nine dialog methods that return plain promises. ShowDefeat here yields no DefeatResult, unlike
 * views that return IPromise<DefeatResult>.
 */
using Evtebex.Async;

namespace Mars.UI
{
    public interface IWildWestRingleaderView
    {
        IPromise ShowGrabGreenContainerDialog();
        IPromise ShowGrabBlueContainerDialog();
        IPromise ShowLeaderComeDialog();
        IPromise ShowLeaderDeadDialog();
        IPromise ShowMarineHeroDeadDialog();
        IPromise ShowHelicopterHeroDeadDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowVictory();
        IPromise ShowDefeat();
    }
}
