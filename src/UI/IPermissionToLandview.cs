/*
 * Mission view with synchronous way-marker show/hide aimed at a transform, alongside
 * promise-returning dialogs and objective changes. ShowDefeat's promise yields the DefeatResult
 * choice.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IPermissionToLandView
    {
        void ShowWayMarker(Transform target);
        void HideWayMarker();
        IPromise ShowMainObjectiveDialog();
        IPromise ShowHelicopterDialog();
        IPromise ShowMarinesReadyDialog();
        IPromise ShowAviationReadyDialog();
        IPromise ShowDestroyGeneratorDialog();
        IPromise ShowMainTargetDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowMissionTimeOutDialog();
        IPromise ShowMarineDeadDialog();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
        /// <summary>
        /// RemoveAllObjectives sits beside the separate add/remove pairs for marine survival,
        /// warriors, turrets and the generator.
        /// </summary>
        IPromise RemoveAllObjectives();
        IPromise AddMarineMustSurviveObjective();
        IPromise RemoveMarineMustSurviveObjective();
        IPromise AddDestroyWarriorsObjective();
        IPromise RemoveDestroyWarriorsObjective();
        IPromise AddDestroyTurretsObjective();
        IPromise RemoveDestroyTurretsObjective();
        IPromise AddDestroyGeneratorObjective();
        IPromise RemoveDestroyGeneratorObjective();
        /// <summary>
        /// SetParent is synchronous and takes the parent transform.
        /// </summary>
        void SetParent(Transform parent);
    }
}
