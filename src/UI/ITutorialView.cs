/*
 * Tutorial view. Dialogs, victory show/hide and objective add/remove pairs return promises for
 * sequencing. Click and rectangle-selection hints are synchronous show/hide pairs.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface ITutorialView
    {
        IPromise ShowPauseDialog();
        IPromise ShowSelectMarineDialog();
        IPromise ShowMoveMarineDialog();
        IPromise ShowSelectGroupBySlideDialog();
        IPromise ShowAttackEnemyDialog();
        IPromise ShowVictory();
        IPromise HideVictory();
        IPromise HideDialog();
        IPromise AddSelectMarineObjective();
        IPromise RemoveSelectMarineObjective();
        IPromise AddMoveMarineObjective();
        IPromise RemoveMoveMarineObjective();
        IPromise AddSelectGroupObjective();
        IPromise RemoveSelectGroupObjective();
        IPromise AddAttackEnemyObjective();
        IPromise RemoveAttackEnemyObjective();
        IPromise AddClickPauseObjective();
        IPromise RemoveClickPauseObjective();
        /// <summary>
        /// Click hints take a Vector3 position.
        /// </summary>
        void ShowLeftClickHint(Vector3 position);
        void HideLeftClickHint();
        void ShowRightClickHint(Vector3 position);
        void HideRightClickHint();
        void ShowAttackClickHint(Vector3 position);
        void HideAttackClickHint();
        /// <summary>
        /// The selection hint takes a Rect rather than a single point.
        /// </summary>
        void ShowRectSelectHint(Rect rect);
        void HideRectSelectHint();
        void SetParent(Transform parent);
    }
}
