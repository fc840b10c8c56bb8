/*
 * Mission view in which dialogs, objective changes and end screens return promises for sequencing.
 * ShowDefeat's promise yields the DefeatResult choice.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IGodBlessAviationView
    {
        IPromise ShowAttackBaseDialog();
        IPromise ShowAttackNextBaseDialog();
        IPromise ShowHelicopterReadyDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowMarineDeadDialog();
        IPromise ShowHelicopterDeadDialog();
        IPromise ShowMissionTimeOutDialog();
        IPromise HideDialog();

        IPromise RemoveAllObjectives();
        /// <summary>
        /// The base objectives are numbered 1 and 2, and each has its own add and remove pair.
        /// </summary>
        IPromise AddDestroyBase1Objective();
        IPromise RemoveDestroyBase1Objective();
        IPromise AddDestroyBase2Objective();
        IPromise RemoveDestroyBase2Objective();
        IPromise AddGetContainerObjective();
        IPromise RemoveGetContainerObjective();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
        /// <summary>
        /// SetParent is the only synchronous member.
        /// </summary>
        void SetParent(Transform parent);
    }
}
