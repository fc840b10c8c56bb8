/*
 * Mission view in which every member returns a promise, covering dialogs, objective changes and
 * the end screens. Only ShowDefeat's promise carries a value, the DefeatResult choice.
 */
using Evtebex.Async;

namespace Mars.UI
{
    public interface IDesertJellyfishViewPC
    {
        /// <summary>
        /// The three deactivate-point dialogs are numbered 1 to 3, each with its own method.
        /// </summary>
        IPromise ShowDeactivatePoint1Dialog();
        IPromise ShowDeactivatePoint2Dialog();
        IPromise ShowDeactivatePoint3Dialog();
        IPromise ShowBarrierDeactivatedDialog();
        IPromise ShowDestroyGhostDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowMarineDeadDialog();
        IPromise ShowRileyReadyDialog();
        IPromise ShowGhostAttackDialog();
        IPromise ShowMissionCompleteDialog();
        IPromise ShowMechDeadDialog();
        IPromise ShowTimeOutDialog();
        /// <summary>
        /// HideDialog takes no argument naming which dialog to hide.
        /// </summary>
        IPromise HideDialog();

        IPromise RemoveAllObjectives();
        IPromise AddDestroyGhostObjective();
        IPromise RemoveDestroyGhostObjective();
        IPromise AddPickAllContainersObjective();
        IPromise RemovePickAllContainersObjective();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
    }
}
