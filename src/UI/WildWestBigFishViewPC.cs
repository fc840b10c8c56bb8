/*
 * Plays a mission's dialog sequences, victory screen and defeat choice, each as a promise that
 * settles when the sequence ends. Awake gets services from CompositionRoot and builds the dialog,
 * victory, defeat and objectives widgets under this object. Each multi-line dialog chains Show and
 * a 3-second Wait, adds a NextCharacter or NextMessage step with another Wait for each further
 * line, and ends with Hide. Every Wait replaces DialogTimer with a new timer. ShowDefeat turns the
 * first of two button clicks into a DefeatResult.
 */
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.UI
{
    /// <summary>
    /// In this view every dialog line is held by a timer rather than waiting for a click.
    /// </summary>
    public class WildWestBigFishViewPC : MonoBehaviour, IWildWestBigFishViewPC {
        /// <summary>
        /// Used only for the timer built in Awake. The dialog sequences pass 3 seconds to Wait
        /// directly.
        /// </summary>
        const float DialogLifeTime = 3f;

        /// <summary>
        /// Every Wait call reassigns this, so it always refers to the most recent timer.
        /// </summary>
        TweenWait DialogTimer;

        IViewFactory ViewFactory;
        IResourceManager ResourceManager;
        IDefeatDialogBox DefeatDialogBox;
        IVictoryDialogBox VictoryDialogBox;
        ICharacterDialogBox CharacterDialogWidget;
        IObjectivesWidget ObjectivesWidget;
        SpriteManager Sprites;

        void Awake()
        {
			Sprites = CompositionRoot.GetSpriteManager();
            ViewFactory = CompositionRoot.GetViewFactory();
            ResourceManager = CompositionRoot.GetResourceManager();

			CharacterDialogWidget = ViewFactory.CreateCharacterDialogWidget(transform);

            VictoryDialogBox = ViewFactory.CreateVictoryDialogBox(transform);
            DefeatDialogBox = ViewFactory.CreateDefeatDialogBox(transform);

            ObjectivesWidget = ViewFactory.CreateObjectivesWidget(transform);
			// Gives DialogTimer a value before any Wait call replaces it.
			DialogTimer = new TweenWait(DialogLifeTime);
        }
		
		public IPromise RemoveAllObjectives() {
			return ObjectivesWidget.RemoveAll();
		}

        public IPromise ShowDestroyTurretsDialog()
        {
			// Three speakers, each held for 3 seconds, so the chain takes about 9 seconds plus
			// show, switch and hide time before the promise settles.
			return CharacterDialogWidget
                .Show(Sprites.AvatarAdjutant,"#АДЪЮТАНТ", "#Командир! Ликвидируйте комплекс турелей для того чтобы проникнуть внутрь военной базы!")
				.Then(()=>Wait(3f))
				.Then(()=>CharacterDialogWidget.NextCharacter(Sprites.AvatarMoritz, "#ГЕНЕРАЛ", "#Маркус! Наши основные силы далеко, тебе придется рассчитывать только на свой отряд!"))
				.Then(()=>Wait(3f))
				.Then(()=>CharacterDialogWidget.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Вас понял, приступаю к выполнению задачи!"))
				.Then(()=>Wait(3f))
				.Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowCaptureWarheadDialog()
        {
            // The adjutant, Markus and the adjutant again each speak in turn, with a 3-second Wait
            // after each line before the final Hide.
            return CharacterDialogWidget.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Отлично! Теперь мы можем взять боеголовку - она в зеленом контейнере!")
				.Then(()=>Wait(3f))
				.Then(()=>CharacterDialogWidget.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Вход на противоположной стороне плато, мы можем попасть под огонь турелей базы противника!"))
				.Then(()=>Wait(3f))
				.Then(()=>CharacterDialogWidget.NextCharacter(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Используйте танки для прикрытия."))
				.Then(()=>Wait(3f))
				.Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowFactoryDialog()
        {
			// Two lines, so about 6 seconds of waiting before Hide.
			return CharacterDialogWidget
                .Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Отличная работа! На базе обнаружена фабрика военной техники, которую можно расконсервировать! Необходимые материалы вы найдете в синем и оранжевом контейнерах.")
				.Then(()=>Wait(3f))
				.Then(()=>CharacterDialogWidget.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Это хорошие новости, но до них еще нужно добраться!"))
				.Then(()=>Wait(3f))
				.Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowReinforcementDialog()
        {
			// A single line, held for 3 seconds and then hidden.
			return CharacterDialogWidget
                .Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Подкрепление прибыло!")
				.Then(()=>Wait(3f))
				.Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowDefenseDialog()
        {
			return CharacterDialogWidget
                .Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Внимание! Ожидается атака противника!" )
				.Then(()=>Wait(3f))
				.Then(()=>CharacterDialogWidget.NextCharacter(Sprites.AvatarMarkus, "#МАРКУС", "#Всем подразделениям перейти к обороне!"))
				.Then(()=>Wait(3f))
				.Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowHeroDiedDialog()
        {
			return CharacterDialogWidget
                .Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Герой погиб!")
				.Then(()=>Wait(3f))
				.Then(()=>CharacterDialogWidget.NextMessage("#Миссия провалена!"))
				.Then(()=>Wait(3f))
				.Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowPlayerBaseDestroyedDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ваша база уничтожена!")
                .Then(()=>Wait(3f))
                .Then(()=>CharacterDialogWidget.NextMessage("#Миссия провалена!"))
				.Then(()=>Wait(3f))
				.Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowFactoryDestroyedDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Фабрика уничтожена!")
				.Then(()=>Wait(3f))
				.Then(()=>CharacterDialogWidget.NextMessage("#Миссия провалена!"))
				.Then(()=>Wait(3f))
				.Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowMissionCompleteDialog()
        {
			return CharacterDialogWidget
                .Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Миссия выполнена!")
				.Then(()=>Wait(3f))
				.Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowMissionTimeOutDialog()
        {
            // This is the only dialog in this view that uses ShowAtLetterbox; all the others use
            // Show.
            return CharacterDialogWidget.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Время истекло!")
                .Then(()=>Wait(3f))
                .Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowVictory()
        {
			// Unlike the timed dialogs, this waits for the player's click before hiding.
			return VictoryDialogBox.Show()
				.Then(VictoryDialogBox.WaitForClick)
				.Then(VictoryDialogBox.Hide);
        }

        public IPromise<DefeatResult> ShowDefeat()
        {
			// The result of Show is not awaited, so both click waits are armed immediately.
			DefeatDialogBox.Show();

            // Menu is the default; the click handlers below overwrite it.
            var result = DefeatResult.Menu;

            var deferred = new Deferred<DefeatResult>();
            var menu = DefeatDialogBox.WaitForMenuClick();
            var restart = DefeatDialogBox.WaitForRestartClick();

            // Each handler records its button in the shared local. Clicking restart, for example,
            // leads to Restart being resolved after the box hides.
            menu.Done(()=>result=DefeatResult.Menu);
            restart.Done(()=>result=DefeatResult.Restart);

            // The first click to complete settles Race. Hide runs next, and only then is the outer
            // deferred resolved with the value result holds at that point.
            Deferred.Race(menu, restart)
                .Then(DefeatDialogBox.Hide)
				.Done(()=>deferred.Resolve(result));

            return deferred;
        }

        /// <summary>
        /// Builds and starts a new unscaled timer, and resolves the returned promise when that
        /// timer completes.
        /// </summary>
        IPromise Wait(float seconds)
        {
            var deferred = new Deferred();

            // A fresh timer starts from zero with the new duration, and an earlier wait still completes.
            DialogTimer = new TweenWait(seconds);
            DialogTimer.Duration = seconds;
            // Runs on unscaled time, so the game's time scale does not stretch or freeze the wait.
            DialogTimer.SetIsTimeScaleIndependent(true);

            DialogTimer.OnCompleted((tween) => deferred.Resolve());
            DialogTimer.Play();

            return deferred.Promise();
        }
    }
}
