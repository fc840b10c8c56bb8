/*
 * Mission view in which SkipBriefingClicked pairs with synchronous show/hide of the skip button.
 * Dialogs and objective changes return promises, and ShowDefeat's promise yields a DefeatResult.
 */
using System;

using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IWarBeginsView
    {
        event Action SkipBriefingClicked;

        void ShowSkipBriefingButton();
        void HideSkipBriefingButton();
        IPromise ShowFirstDialog();
        IPromise ShowDestoryAlienBarracs();
        IPromise ShowMissionTimeOutDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowDestroyEnemyBaseDialog();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
        IPromise RemoveAllObjectives();
        IPromise AddCommandCenterObjective();
        IPromise AddBarracksObjective();
        IPromise RemoveDestroyBaseObjective();
        IPromise RemoveBarracksObjective();
        IPromise HideDialog();

        /// <summary>
        /// SetParent takes the parent transform.
        /// </summary>
        void SetParent(Transform parent);
    }
}
