/*
 * Mission view that mixes promise-returning dialogs with synchronous finger-slide and way-marker
 * hints aimed at a Unity transform. Here ShowDefeat returns a plain promise, so callers get no
 * DefeatResult from it.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IDesertLakeViktoryView
    {
        IPromise ShowBuildTurretDialog();
        IPromise ShowBuildKazarmaDialog();
        IPromise ShowBuildMarinesDialog();
        IPromise ShowBuildBazookasDialog();
        IPromise ShowBazookasProducedDialog();
        IPromise ShowBaseAttackDialog();
        IPromise ShowBaseAttackEndDialog();
        IPromise ShowFindBonusContainerDialog();
        IPromise ShowReachBonusContainerDialog();
        IPromise ShowBonusAttackDialog();
        IPromise ShowBonusAttackEndDialog();
        IPromise ShowDestroyEnemyBaseDialog();
        IPromise ShowMissionCompleteDialog();
        IPromise ShowTimeOutDialog();
        IPromise ShowVictory();
        IPromise ShowDefeat();
        /// <summary>
        /// The hints are paired show/hide calls, and each Show takes its target transform.
        /// </summary>
        void ShowFingerSlide2D(Transform target);
        void HideFingerSlide2D();
        void ShowWayMarker(Transform target);
        void HideWayMarker();
    }
}
