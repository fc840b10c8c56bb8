/*
 * Runs the cage-rescue mission's UI: objectives, letterboxed character dialogs, and the victory
 * and defeat boxes. Awake gets the factory and sprites from CompositionRoot and builds all widgets
 * under this object. Objective ids are written straight into fields by the widget's Add, and the
 * Remove methods read them back. Dialog methods chain promises: show a line, hold it through the
 * private Wait, switch speaker or message, hold again, then hide. A caller's promise therefore
 * resolves only when the whole exchange has finished.
 */
using Mars.UI;
using Evtebex.Async;
using UnityEngine;
using UnityEngine.UI;

using DaikonForge.Tween;
using Evtebex.Utils;

namespace Mars.UI
{
    /// <summary>
    /// View for the cage rescue mission. The dialogs show at the letterbox, and their timed waits
    /// come from their own TweenWait each.
    /// </summary>
    public class BreakingCagesView : MonoBehaviour, IBreakingCagesView
    {
        /// <summary>
        /// Duration of the first DialogTimer, created in Awake.
        /// </summary>
        private const float DialogLifeTime = 3f;

        private IViewFactory ViewFactory;
        private IResourceManager ResourceManager;

        private IWidget LetterboxWidget;
        private IDefeatDialogBox DefeatDialogBox;
        private IVictoryDialogBox VictoryDialogBox;
        private IObjectivesWidget ObjectivesWidget;
        private ICharacterDialogBox CharacterDialog;

        /// <summary>
        /// The timer of the most recent Wait. Each Wait creates its own timer.
        /// </summary>
        private TweenWait DialogTimer;

        private SpriteManager Sprites;

        /// <summary>
        /// Filled through Add's out parameter and read back by the matching Remove.
        /// </summary>
        private int EarthlingsAtNorthObjectiveID;
        private int EarthlingsAtSouthObjectiveID;

        #region MonoBehaviour
        
        private void Awake()
        {
            this.ViewFactory = CompositionRoot.GetViewFactory();
            
            this.ResourceManager = CompositionRoot.GetResourceManager();

            // Every widget is created under this transform, so SetParent moves them all together.
            CharacterDialog = ViewFactory.CreateCharacterDialogWidget(transform);
            VictoryDialogBox = this.ViewFactory.CreateVictoryDialogBox(transform);
            DefeatDialogBox = this.ViewFactory.CreateDefeatDialogBox(transform);

            ObjectivesWidget = ViewFactory.CreateObjectivesWidget(transform);

            this.Sprites = CompositionRoot.GetSpriteManager();
            // This first timer is not played here; the first Wait call replaces it.
            DialogTimer = new TweenWait(DialogLifeTime);
        }

        #endregion
        
        /// <summary>
        /// Clears every entry, including both earthling ones; their stored ids are left as they
        /// were.
        /// </summary>
        public IPromise RemoveAllObjectives()
        {
            return ObjectivesWidget.RemoveAll();
        }
        public IPromise AddEarthlingAtNorthObjective()
        {
            // The out argument writes the new id straight into the field, so a second call
            // overwrites it and the matching Remove reaches only the newer entry.
            return ObjectivesWidget.Add("#СПАСТИ ЗЕМЛЯН НА СЕВЕРЕ", out EarthlingsAtNorthObjectiveID);
        }

       
        public IPromise RemoveEarthlingAtNorthObjective()
        {
            return ObjectivesWidget.Remove(EarthlingsAtNorthObjectiveID);
        }

        
        public IPromise AddEarthlingAtSouthObjective()
        {
            return ObjectivesWidget.Add("#СПАСТИ ЗЕМЛЯН НА ЮГЕ", out EarthlingsAtSouthObjectiveID);
        }

        
        public IPromise RemoveEarthlingAtSouthObjective()
        {
            return ObjectivesWidget.Remove(EarthlingsAtSouthObjectiveID);
        }

        public IPromise ShowRescueFromCamp1Dialog()
        {
            // No timed hide: the dialog stays until HideCharacterDialog or another dialog call.
            return CharacterDialog.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Мы на месте. Здесь ящерицы держат пленных. Освободите землян!");
        }

        public IPromise ShowFirstMarinesSavedDialog()
        {
            // Two speakers in turn: the adjutant's line is held 3 s, NextCharacter swaps to
            // Markus, his line is held 3 s, then the dialog hides. That is about six seconds of
            // holds plus the show and hide themselves.
            return CharacterDialog.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Отлично, Маркус! Часть наших товарищей освобождена, продвигайтесь ко второму лагерю!")
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(() =>
                {
                    return CharacterDialog.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Так точно, продолжаем выполнение задания!");
                })
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(CharacterDialog.Hide);
        }

        public IPromise ShowAllMarinesSavedDialog()
        {
            return CharacterDialog.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Отличная работа! Теперь все наши товарищи освобождены!")
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(() =>
                {
                    return CharacterDialog.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Добро пожаловать в Сопротивление, парни!");
                })
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(CharacterDialog.Hide);
        }

        public IPromise ShowMarineDeadDialog()
        {
            // Failure pattern shared with the next three methods: the cause is shown and held 3 s,
            // then NextMessage replaces it with the same mission-failed line from the same
            // speaker, held 3 s more, then hidden.
            return CharacterDialog.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Маркус погиб!")
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(() =>
                {
                    return CharacterDialog.NextMessage("#Миссия провалена!");
                })
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(CharacterDialog.Hide);
        }

        public IPromise ShowBazookaDeadDialog()
        {
            return CharacterDialog.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Райли погиб!")
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(() =>
                {
                    return CharacterDialog.NextMessage("#Миссия провалена!");
                })
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(CharacterDialog.Hide);
        }

        public IPromise ShowMissionTimeOutDialog()
        {
            return CharacterDialog.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Время вышло!")
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(() =>
                {
                    return CharacterDialog.NextMessage("#Миссия провалена!");
                })
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(CharacterDialog.Hide);
        }

        public IPromise ShowPlayerBaseDestroyedDialog()
        {
            return CharacterDialog.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ваша база уничтожена!")
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(() =>
                {
                    return CharacterDialog.NextMessage("#Миссия провалена!");
                })
                .Then(() =>
                {
                    return Wait(3f);
                })
                .Then(CharacterDialog.Hide);
        }

        public IPromise HideCharacterDialog()
        {
            return CharacterDialog.Hide();
        }

        public IPromise ShowVictory()
        {
            // Show, wait for the click, then hide, each starting after the last resolves.
            return VictoryDialogBox.Show().Then(VictoryDialogBox.WaitForClick).Then(VictoryDialogBox.Hide);
        }

        public IPromise<DefeatResult> ShowDefeat()
        {
            DefeatDialogBox.Show();

            // Defaults to Menu, so Menu is reported unless the restart handler records Restart.
            var result = DefeatResult.Menu;
            var deferred = new Deferred<DefeatResult>();

            var menu = DefeatDialogBox.WaitForMenuClick();
            var restart = DefeatDialogBox.WaitForRestartClick();

            menu.Done(() => result = DefeatResult.Menu);
            restart.Done(() => result = DefeatResult.Restart);

            // Race settles on the first click; the box is hidden before the outer deferred
            // resolves with the recorded choice.
            Deferred.Race(menu, restart).Then(DefeatDialogBox.Hide).Done(() => deferred.Resolve(result));

            return deferred;
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent, false);
        }

        /// <summary>
        /// Creates a new DialogTimer for each call, so each call starts its duration from zero
        /// and earlier waits still complete.
        /// </summary>
        private IPromise Wait(float seconds)
        {
            var deferred = new Deferred();

            DialogTimer = new TweenWait(seconds);
            // Duration is set again after construction, with the same value.
            DialogTimer.Duration = seconds;
            // Counts unscaled time, so the hold still elapses while the game's time scale is zero,
            // for example during a pause.
            DialogTimer.SetIsTimeScaleIndependent(true);
            // The callback captures this call's deferred, not the field, so a later Wait that
            // replaces DialogTimer does not affect which promise this timer resolves.
            DialogTimer.OnCompleted((TweenBase tween) => deferred.Resolve());

            DialogTimer.Play();

            // Callers receive the deferred's promise, resolved when this call's timer completes.
            return deferred.Promise();
        }
    }
}
