/*
 * Mission view whose dialog and objective methods all return promises, so callers can wait for
 * each one before starting the next. ShowDefeat's promise yields the DefeatResult choice.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IDesertGhostViewPC
    {
        IPromise ShowPickContainersDialog();
        IPromise ShowDestroyGhostDialog();
        IPromise ShowGhostBreakedDialog();
        IPromise ShowPyramidDialog();
        IPromise ShowPyramidCarryGhostDialog();
        IPromise ShowGetMoreInfoDialog();
        IPromise ShowTakeOrangeContainerDialog();
        IPromise ShowFinalDialog();
        IPromise ShowHelicopterDeadDialog();
        IPromise ShowMarineDeadDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowMissionTimeOutDialog();
        /// <summary>
        /// RemoveAllObjectives clears objectives in a single call, alongside the per-objective
        /// Remove methods.
        /// </summary>
        IPromise RemoveAllObjectives();
        IPromise AddPickContainerObjective();
        IPromise RemovePickContainerObjective();
        IPromise AddDestroyGhostObjective();
        IPromise RemoveDestroyGhostObjective();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
        /// <summary>
        /// SetParent is the only synchronous member; it takes the parent transform.
        /// </summary>
        void SetParent(Transform parent);
    }
}
