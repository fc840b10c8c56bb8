/*
 * Mission view in which every member returns a promise, so calls can be chained. ShowDefeat
 * resolves with a DefeatResult.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IDesertKnightViewPC
    {
        IPromise ShowCaptureLaboratoryDialog();
        IPromise ShowBuildTurretsDialog();
        IPromise ShowAttackAlienBaseDialog();
        IPromise ShowRileyRessurectionDialog();
        IPromise ShowMarineDeadDialog();
        IPromise ShowLaboratoryDestroyedDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowMissionTimeOutDialog();
        /// <summary>
        /// RemoveAllObjectives is provided beside the separate add/remove pairs for the laboratory
        /// and enemy base objectives.
        /// </summary>
        IPromise RemoveAllObjectives();
        IPromise AddCaptureLaboratoryObjective();
        IPromise RemoveCaptureLaboratoryObjective();
        IPromise AddDestroyEnemyBaseObjective();
        IPromise RemoveDestroyEnemyBaseObjective();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
    }
}
