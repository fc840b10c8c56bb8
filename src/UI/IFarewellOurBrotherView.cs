/*
 * Mission view whose dialogs, end screens and objective changes return promises. ShowDefeat
 * resolves with the DefeatResult choice.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IFarewellOurBrotherView
    {
        IPromise ShowGetBonusDialog();
        IPromise ShowBottleneckDialog();
        IPromise ShowRileyInComaDialog();
        IPromise ShowRileyDiedDialog();
        IPromise ShowMarineDeadDialog();
        IPromise ShowTankDeadDialog();
        IPromise ShowTimeOutDialog();
        IPromise ShowDestroyAlienBaseDialog();
        IPromise ShowAlienBaseDestroyedDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
        /// <summary>
        /// RemoveAllObjectives clears objectives in one call, next to the per-objective add/remove
        /// pairs.
        /// </summary>
        IPromise RemoveAllObjectives();
        IPromise AddPickContainerObjective();
        IPromise RemovePickContainerObjective();
        IPromise AddDestroyBaseObjective();
        IPromise RemoveDestroyBaseObjective();
        /// <summary>
        /// SetParent is the only synchronous member; it takes the parent transform.
        /// </summary>
        void SetParent(Transform parent);
    }
}
