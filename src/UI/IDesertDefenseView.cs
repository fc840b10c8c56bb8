/*
 * Dialog-only mission view in which every member returns a promise. Only ShowDefeat's promise
 * carries a value, the DefeatResult choice.
 */
using Evtebex.Async;

namespace Mars.UI
{
    public interface IDesertDefenseView
    {
        IPromise ShowFirstDialog();
        IPromise ShowAttackDialog();
        IPromise ShowFindBaseDialog();
        IPromise ShowSurviveDialog();
        IPromise ShowContainersDialog();
        IPromise ShowHelpDialog();
        IPromise ShowPlayerBaseDestroyedDialog();
        IPromise ShowMarineHeroDeadDialog();
        IPromise ShowHelicopterHeroDeadDialog();
        IPromise ShowVictory();
        IPromise<DefeatResult> ShowDefeat();
    }
}
