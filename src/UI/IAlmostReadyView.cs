/*
 * Mission view contract. Its dialog and objective add/remove calls return promises, so callers can
 * sequence them. Finger-slide and way-marker hints are synchronous show/hide pairs aimed at a
 * target transform. ShowDefeat yields a DefeatResult, which tells the caller whether menu or
 * restart was chosen.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IAlmostReadyView
    {
        IPromise ShowTurretPlaceholderDialog();
        IPromise ShowKazarmaPlaceholderDialog();
        IPromise ShowBuildMarinesDialog();
        IPromise ShowBaseAttackDialog();
        IPromise ShowFindEnemyBaseDialog();
        IPromise ShowPickContainerDialog();
        IPromise ShowDestroyEnemyBaseDialog();
        IPromise ShowTimeOutDialog();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
        IPromise AddPickContainerObjective();
        IPromise RemovePickContainerObjective();
        IPromise AddBuildTurretObjective();
        IPromise RemoveBuildTurretObjective();
        IPromise AddBuildKazarmaObjective();
        IPromise RemoveBuildKazarmaObjective();
        /// <summary>
        /// The marine objective is added with an initial count. ChangeBuildMarinesObjective updates
        /// that count synchronously, without returning a promise.
        /// </summary>
        IPromise AddBuildMarinesObjective(int count);
        void ChangeBuildMarinesObjective(int count);
        IPromise RemoveBuildMarinesObjective();
        IPromise AddDestroyEnemyBaseObjective();
        IPromise RemoveDestroyEnemyBaseObjective();
        IPromise AddFindBaseObjective();
        IPromise RemoveFindBaseObjective();
        IPromise HideDialog();

        void ShowFingerSlide2D(Transform target);
        void HideFingerSlide2D();
        void SetParent(Transform parent);
        void ShowWayMarker(Transform target);
        void HideWayMarker();
    }
}
