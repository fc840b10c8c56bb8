/*
 * Mission view whose dialog and objective calls each return a promise that callers can wait on.
 * ShowDefeat resolves with a DefeatResult that tells the caller which option was chosen.
 */
using Evtebex.Async;

using UnityEngine;

namespace Mars.UI
{
    public interface IBreakingCagesView
    {
        IPromise ShowRescueFromCamp1Dialog();
        IPromise ShowMarineDeadDialog();
        IPromise ShowBazookaDeadDialog();
        IPromise ShowFirstMarinesSavedDialog();
        IPromise ShowAllMarinesSavedDialog();
        IPromise ShowMissionTimeOutDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise HideCharacterDialog();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();

        IPromise RemoveAllObjectives();
        IPromise AddEarthlingAtNorthObjective();
        IPromise RemoveEarthlingAtNorthObjective();
        IPromise AddEarthlingAtSouthObjective();
        IPromise RemoveEarthlingAtSouthObjective();
        /// <summary>
        /// SetParent is the only synchronous member; it takes the parent transform.
        /// </summary>
        void SetParent(Transform parent);
    }
}
