/*
 * Drives the mission's on-screen UI. In Awake it pulls shared services from CompositionRoot and
 * has the view factory build the dialog, victory, defeat and objectives widgets and the
 * skip-briefing button under this object. Public methods return promises that settle when each
 * dialog sequence ends, so callers can chain them. Timed lines go through Wait, which replaces the
 * shared DialogTimer. Each objective add stores the id it gets back in a field that the matching
 * remove reads, so a remove targets the latest add of that kind.
 */
using System;
using DaikonForge.Tween;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
    public class WarBeginsView : MonoBehaviour, IWarBeginsView
    {
        const float DialogLifeTime = 3f;

        SpriteManager Sprites;
        IViewFactory ViewFactory;
        MissionUIRoot MissionUIRoot;
        IResourceManager ResourceManager;
        IObjectivesWidget ObjectivesWidget;
        IDefeatDialogBox DefeatDialogWidget;
        IVictoryDialogBox VictoryDialogWidget;

        ICharacterDialogBox CharacterDialogWidget;
        Button SkipBriefingButton;

        ITimers Timers;
        ITutorialSingleAction PauseHint;

        /// <summary>
        /// Starts as an empty delegate, so raising the event needs no null check when nothing has
        /// subscribed.
        /// </summary>
        public event Action SkipBriefingClicked = delegate{};

        int ClickPauseObjectiveID;
        /// <summary>
        /// Both ids come from ObjectivesWidget.Add. Each add overwrites the previous value, and the
        /// field holds 0 until the first add.
        /// </summary>
        int DestroyBaseObjectiveID;
        int BarracksObjectiveID;
        TweenWait DialogTimer;

        void Awake()
        {
            Timers = CompositionRoot.GetTimers();
            ViewFactory = CompositionRoot.GetViewFactory();
            MissionUIRoot = CompositionRoot.GetMissionUIRoot();
            ResourceManager = CompositionRoot.GetResourceManager();

            CharacterDialogWidget = ViewFactory.CreateCharacterDialogWidget(transform);
            VictoryDialogWidget = ViewFactory.CreateVictoryDialogBox(transform);
            DefeatDialogWidget = ViewFactory.CreateDefeatDialogBox(transform);
            ObjectivesWidget = ViewFactory.CreateObjectivesWidget(transform);

            SkipBriefingButton = ViewFactory.CreateSkipBriefingButton(transform);
            // Hiding right after creation leaves the button inactive and with no listeners until
            // ShowSkipBriefingButton is called.
            HideSkipBriefingButton();

            Sprites = CompositionRoot.GetSpriteManager();

            // Each Wait call replaces this timer with its own, so timed waits may overlap.
            DialogTimer = new TweenWait(DialogLifeTime);
        }

        public void ShowSkipBriefingButton()
        {
            SkipBriefingButton.gameObject.SetActive(true);
            // Each call adds one more listener. HideSkipBriefingButton clears them all, so
            // alternating show and hide keeps a single subscription and one click raises
            // SkipBriefingClicked once.
            SkipBriefingButton.onClick.AddListener(OnSkipBriefingClicked);
        }

        public void HideSkipBriefingButton()
        {
            SkipBriefingButton.gameObject.SetActive(false);
            // Clears every listener on the button, including any added outside this class.
            SkipBriefingButton.onClick.RemoveAllListeners();
        }


        public IPromise RemoveAllObjectives()
        {
            return ObjectivesWidget.RemoveAll();
        }

        public IPromise AddCommandCenterObjective()
        {
            int id;
            // The widget reports the new entry's id through the out parameter. It is kept so
            // RemoveDestroyBaseObjective can remove this entry later.
            var promise = ObjectivesWidget.Add("#УНИЧТОЖИТЬ ВРАЖЕСКИЙ КОМАНДНЫЙ ЦЕНТР", out id);
            DestroyBaseObjectiveID = id;
            return promise;
        }

        public IPromise AddBarracksObjective()
        {
            int id;
            var promise = ObjectivesWidget.Add("#УНИЧТОЖТЕ БАРАКИ", out id);
            BarracksObjectiveID = id;
            return promise;
        }

        public IPromise RemoveBarracksObjective()
        {
            // If no barracks objective has been added yet, the field's default of 0 is what gets
            // passed.
            var promise = ObjectivesWidget.Remove(BarracksObjectiveID);
            return promise;
        }

        public IPromise RemoveDestroyBaseObjective()
        {
            var promise = ObjectivesWidget.Remove(DestroyBaseObjectiveID);
            return promise;
        }


        public IPromise ShowFirstDialog()
        {
            // A letterboxed line, then a 3-second Wait, then Hide. The returned promise settles
            // only after the box has hidden.
            return CharacterDialogWidget
                .ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Ваша основная цель - уничтожить вражеский командный центр на северо-востоке")
                .Then(() => Wait(3f))
                .Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowDestoryAlienBarracs()
        {
            return CharacterDialogWidget
                .ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Уничтожте вражеские бараки, чтобы лишить противника подкрепления")
                .Then(() => Wait(3f))
                .Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowDestroyEnemyBaseDialog()
        {
            // Unlike the other lines, this one uses Show with no wait and no hide. The promise
            // settles once the box is shown, and the box stays open until HideDialog or another
            // Hide closes it.
            return CharacterDialogWidget.Show(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Накопите ресурсы, постройте войска и уничтожьте базу противника!");
        }

        public IPromise ShowMissionTimeOutDialog()
        {
            return CharacterDialogWidget.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Время вышло!")
                .Then(() => Wait(3f))
                .Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowPlayerBaseDestroyedDialog()
        {
            return CharacterDialogWidget.ShowAtLetterbox(Sprites.AvatarAdjutant, "#АДЪЮТАНТ", "#Наша база уничтожена!")
                .Then(() => Wait(3f))
                .Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowVictory()
        {
            // Settles only after the player clicks the victory box and the box has hidden.
            return VictoryDialogWidget.Show()
                .Then(VictoryDialogWidget.WaitForClick)
                .Then(VictoryDialogWidget.Hide);
        }

        public IPromise<DefeatResult> ShowDefeat()
        {
            // The promise from Show is not awaited, so the click waits below start right away.
            DefeatDialogWidget.Show();
            // Menu is the default; whichever click handler runs overwrites it.
            var result = DefeatResult.Menu;

            var deferred = new Deferred<DefeatResult>();
            var menu = DefeatDialogWidget.WaitForMenuClick();
            var restart = DefeatDialogWidget.WaitForRestartClick();

            // These closures write the shared local result. For example, a restart click sets it
            // to Restart, the race settles, the box hides, and the caller receives Restart.
            menu.Done(()=>result=DefeatResult.Menu);
            restart.Done(()=>result=DefeatResult.Restart);

            // Race settles on the first click promise to complete. The outer deferred resolves
            // only after Hide, reading result at that moment.
            Deferred.Race(menu, restart)
                .Then(DefeatDialogWidget.Hide)
                .Done(()=>deferred.Resolve(result));

            return deferred;
        }


        public IPromise HideDialog()
        {
            return CharacterDialogWidget.Hide();
        }

        public void SetParent(Transform parent)
        {
            // Passing false keeps the local position, rotation and scale instead of preserving
            // world placement, so layout values stay relative to the new parent.
            transform.SetParent(parent, false);
        }

        /// <summary>
        /// Returns a promise that the timer's completion callback resolves.
        /// </summary>
        IPromise Wait(float seconds)
        {
            var deferred = new Deferred();

            // A fresh timer starts from zero with the new duration, and an earlier wait still completes.
            DialogTimer = new TweenWait(seconds);
            DialogTimer.Duration = seconds;
            // Making the timer time-scale independent means the wait is not slowed or stopped by
            // the game's time scale.
            DialogTimer.SetIsTimeScaleIndependent(true);

            DialogTimer.OnCompleted((tween) => deferred.Resolve());
            DialogTimer.Play();

            return deferred.Promise();
        }

        void OnSkipBriefingClicked()
        {
            Debug.Log("Skip briefing clicked");
            // The event carries no arguments; subscribers only learn that the button was clicked.
            SkipBriefingClicked();
        }
    }
}
