/*
 * Drives the tutorial mission's on-screen guidance: character dialogs, an objectives list, victory
 * and defeat boxes, a finger-slide hint and a way marker. Awake pulls shared services from
 * CompositionRoot and builds the four dialog widgets under this object, so every other public call
 * relies on Awake having run first. Objective methods come in Add/Remove pairs that share an id
 * field. Most calls return promises that a caller chains to sequence the tutorial. While a slide
 * target is set, Update re-aims the finger hint each frame.
 */
using Mars.UI;
using Evtebex.Async;
using UnityEngine;
using UnityEngine.UI;
using Evtebex.Utils;

namespace Mars.UI
{
    public class AlmostReadyView : MonoBehaviour, IAlmostReadyView
    {
        /// <summary>
        /// Dialog and objectives widgets, created once in Awake as children of this transform and
        /// kept for the view's lifetime.
        /// </summary>
        private IDefeatDialogBox DefeatDialogBox;
        private IVictoryDialogBox VictoryDialogBox;
        private ICharacterDialogBox CharacterDialogWidget;
        /// <summary>
        /// Filled by ShowWayMarker from the pool; HideWayMarker only deactivates it.
        /// </summary>
        private TutorialWayArrows2D WayMarker;
		private TutorialScreenArrows ScreenArrows;
        /// <summary>
        /// Non-null only while the finger-slide hint is showing; Update uses it as the switch for
        /// re-aiming the hint every frame.
        /// </summary>
        private Transform FingerSlide2DTarget;
    	private TutorialFingerTap MouseAttackIcon;
        private TutorialFingerSlide2D TutorialFingerSlide2D;
        private ITimers Timers;
        private SpriteManager Sprites;
        private GameCamera GameCamera;
        private IViewFactory ViewFactory;
        private ILocalization Localization;
        private MissionUIRoot MissionUIRoot;
        private IResourceManager ResourceManager;
        private IObjectivesWidget ObjectivesWidget;
        /// <summary>
        /// Ids handed out by ObjectivesWidget.Add, kept so the matching Remove or ChangeValue can
        /// address the same entry. Calling an Add method again overwrites its id, so the Remove
        /// method then reaches only the newest entry.
        /// </summary>
        private int BuildTurretObjectiveID;
        private int BuildKazarmaObjectiveID;
        private int BuildMarinesObjectiveID;
        private int DestroyEnemyBaseObjectiveID;
        private int PickContainerObjectiveID;
        private int FindBaseObjectiveID;

        #region MonoBehaviour

        private void Awake()
        {
            // Services are resolved before the widgets are built, because the factory calls below
            // need ViewFactory.
            this.Timers = CompositionRoot.GetTimers();
            this.Sprites = CompositionRoot.GetSpriteManager();
            this.GameCamera = CompositionRoot.GetGameCamera();
            this.ViewFactory = CompositionRoot.GetViewFactory();
            this.Localization = CompositionRoot.GetLocalization();
            this.MissionUIRoot = CompositionRoot.GetMissionUIRoot();
            this.ResourceManager = CompositionRoot.GetResourceManager();
			
            // Each widget is parented under this view, so moving the view with SetParent carries
            // all of them along.
            this.CharacterDialogWidget = this.ViewFactory.CreateCharacterDialogWidget(transform);
            this.VictoryDialogBox = this.ViewFactory.CreateVictoryDialogBox(transform);
            this.DefeatDialogBox = this.ViewFactory.CreateDefeatDialogBox(transform);
            this.ObjectivesWidget = this.ViewFactory.CreateObjectivesWidget(transform);
        }

        private void Update()
        {
            // ShowFingerSlide2D sets the target and HideFingerSlide2D clears it, so the per-frame
            // update runs only between those two calls.
            if (FingerSlide2DTarget != null)
                UpdateFingerSlide2DTarget();
        }
		#endregion

        public void ShowFingerSlide2D(Transform target)
        {
            // Each call instantiates a new hint and places it in the tooltip panel; false keeps
            // the prefab's local position and scale instead of its world placement.
            this.TutorialFingerSlide2D = ResourceManager.CreatePrefabInstance<Widgets, TutorialFingerSlide2D>(Widgets.FingerSlide2D);
            this.TutorialFingerSlide2D.transform.SetParent(MissionUIRoot.TooltipPanel, false);

            this.FingerSlide2DTarget = target;
            // The path is computed at once so the hint is aimed on its first frame instead of
            // waiting for the next Update.
            this.UpdateFingerSlide2DTarget();
        }
        public void HideFingerSlide2D()
        {
            // Only the current instance is deactivated; clearing the target stops Update from
            // re-aiming it.
            TutorialFingerSlide2D.gameObject.SetActive(false);
            this.FingerSlide2DTarget = null;
        }
        public void ShowWayMarker(Transform target)
        {
            // The marker comes from the pool, and Initialize receives both the tooltip panel and
            // the world target it points at.
            this.WayMarker = ResourceManager.GetFromPool<Widgets, TutorialWayArrows2D>(Widgets.TutorialWayArrows2D);
            WayMarker.Initialize(MissionUIRoot.TooltipPanel, target);
        }
        public void HideWayMarker()
        {
            this.WayMarker.gameObject.SetActive(false);
        }
		
        public void HideScreenArrows()
        {
            this.ScreenArrows.gameObject.SetActive(false);
        }
        public IPromise AddPickContainerObjective()
        {
            int id;
            // Add returns the new entry's id through out; the promise is passed back unchanged so
            // callers can chain on it.
            var promise = ObjectivesWidget.Add("#ПОПОЛНИТЬ ЗАПАСЫ", out id);
            this.PickContainerObjectiveID = id;
            return promise;
        }
        public IPromise RemovePickContainerObjective()
        {
            var promise = ObjectivesWidget.Remove(PickContainerObjectiveID);
            return promise;
        }
        public IPromise AddBuildTurretObjective()
        {
            int id;
            var promise = ObjectivesWidget.Add("#ПОСТРОИТЬ ТУРЕЛЬ", out id);
            this.BuildTurretObjectiveID = id;
            return promise;
        }

        public IPromise RemoveBuildTurretObjective()
        {
            var promise = ObjectivesWidget.Remove(this.BuildTurretObjectiveID);
            return promise;
        }
        public IPromise AddBuildKazarmaObjective()
        {
            int id;
            var promise = ObjectivesWidget.Add("#ПОСТРОИТЬ КАЗАРМУ", out id);
            this.BuildKazarmaObjectiveID = id;
            return promise;
        }

        public IPromise RemoveBuildKazarmaObjective()
        {
            var promise = ObjectivesWidget.Remove(BuildKazarmaObjectiveID);
            return promise;
        }
        public IPromise AddBuildMarinesObjective(int count)
        {
            int id;
            // A value entry whose text is the localized template with count inserted at {0}; for
            // count 6 that slot becomes "6". ChangeBuildMarinesObjective later rewrites this text
            // in place.
            var promise = ObjectivesWidget.AddValue(string.Format(Localization["#ТРЕНИРОВАТЬ {0} ПЕХОТИНЦА"], count), out id);
            this.BuildMarinesObjectiveID = id;
            return promise;
        }
        public void ChangeBuildMarinesObjective(int count)
        {
            // Rewrites the existing entry's text rather than removing and re-adding it, so
            // AddBuildMarinesObjective must have run first to set the id.
            ObjectivesWidget.ChangeValue(this.BuildMarinesObjectiveID, string.Format(Localization["#ТРЕНИРОВАТЬ {0} ПЕХОТИНЦА"], count));
        }
        public IPromise RemoveBuildMarinesObjective()
        {
            var promise = ObjectivesWidget.Remove(BuildMarinesObjectiveID);
            return promise;
        }
        public IPromise AddDestroyEnemyBaseObjective()
        {
            int id;
            var promise = ObjectivesWidget.Add("#УНИЧТОЖИТЬ ЗДАНИЕ ПРОТИВНИКА", out id);
            this.DestroyEnemyBaseObjectiveID = id;
            return promise;
        }

        public IPromise RemoveDestroyEnemyBaseObjective()
        {
            var promise = ObjectivesWidget.Remove(this.DestroyEnemyBaseObjectiveID);
            return promise;
        }
        public IPromise AddFindBaseObjective()
        {
            int id;
            var promise = ObjectivesWidget.Add("#НАЙТИ ЗДАНИЕ ПРОТИВНИКА", out id);
            this.FindBaseObjectiveID = id;
            return promise;
        }
        public IPromise RemoveFindBaseObjective()
        {
            var promise = ObjectivesWidget.Remove(FindBaseObjectiveID);
            return promise;
        }

        public IPromise ShowTurretPlaceholderDialog()
        {
            // No timed hide: the dialog stays up until HideDialog or another Show, and the
            // returned promise follows Show only.
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Продолжим обучение! Выделите точку для строительства турели.");
        }
        public IPromise ShowKazarmaPlaceholderDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Отлично! Теперь выделите точку для строительства здания - здесь мы можем построить Казарму.");
        }
        public IPromise ShowBuildMarinesDialog()
        {
            // Show, then Timers.Wait(3f), then HideDialog; the returned promise resolves only
            // after the hide, about three seconds after the dialog is up.
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Призовите 6 морпехов в Казарме.")
               .Then(() =>
               {
                   return Timers.Wait(3f);
               })
               .Then(HideDialog);
        }
        public IPromise ShowBaseAttackDialog()
        {
            // Same show-wait-hide chain as ShowBuildMarinesDialog, with a two-second hold and Hide
            // called on the widget directly.
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Внимание, отбейте атаку противника на базу!")
               .Then(() =>
               {
                   return Timers.Wait(2f);
               })
               .Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowFindEnemyBaseDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Найдите здание противника на северо-востоке. Для обзора игровой карты переместите курсор к границам экрана.")
               .Then(() =>
               {
                   return Timers.Wait(3f);
               })
               .Then(CharacterDialogWidget.Hide);
        }
        public IPromise ShowPickContainerDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Ваша база вырабатывает ресурсы, но мы иногда присылаем вам контейнеры. Возьмите контейнер одним из ваших пехотинцев.");
        }
        public IPromise ShowDestroyEnemyBaseDialog()
        {
            // Longest hold of these dialogs: four seconds before the hide.
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Уничтожьте здание противника для того чтобы завершить миссию!")
               .Then(() =>
               {
                   return Timers.Wait(4f);
               })
               .Then(CharacterDialogWidget.Hide);
        }

        public IPromise ShowTimeOutDialog()
        {
            return CharacterDialogWidget.Show(Sprites.AvatarDenDely, "#ВЕТЕРАН", "#Время обучения вышло!");
        }

        public IPromise ShowVictory()
        {
            // Each stage starts only when the previous one resolves: show, wait for the player's
            // click, hide. The caller's promise resolves after the box is hidden.
            return VictoryDialogBox.Show().Then(VictoryDialogBox.WaitForClick).Then(VictoryDialogBox.Hide);
        }

        public IPromise<DefeatResult> ShowDefeat()
        {
            // Show's promise is not waited on, so the click listeners below are attached while the
            // box is still appearing.
            DefeatDialogBox.Show();

            // Menu is the default, so the reported choice is Menu unless the restart handler has
            // recorded Restart.
            var result = DefeatResult.Menu;
            var deferred = new Deferred<DefeatResult>();

            var menu = DefeatDialogBox.WaitForMenuClick();
            var restart = DefeatDialogBox.WaitForRestartClick();

            // These handlers only record which button fired. Race settles on whichever click comes
            // first, then the box hides, then the outer deferred resolves with the recorded
            // choice.
            menu.Done(() => result = DefeatResult.Menu);
            restart.Done(() => result = DefeatResult.Restart);

            Deferred.Race(menu, restart).Then(DefeatDialogBox.Hide).Done(() => deferred.Resolve(result));

            // Callers get a promise of the choice, resolved only after the box has been hidden.
            return deferred;
        }

        public void SetParent(Transform parent)
        {
            // false keeps the view's local position, rotation and scale under the new parent.
            transform.SetParent(parent, false);            
        }

        public IPromise HideDialog()
        {
            return CharacterDialogWidget.Hide();
        }

        private void UpdateFingerSlide2DTarget()
        {
            // The target's world position is mapped into the tooltip panel's space, using the
            // panel's current size.
            Vector2 panelSize = MissionUIRoot.TooltipPanel.rect.size;
            Vector2 targetPosition = ViewHelper.WorldToPanelPosition(GameCamera.MainCamera, FingerSlide2DTarget.position, panelSize);

            // The slide runs from the panel origin for 600 units in the direction opposite the
            // target. For a target at (300, 400) the normalized vector is (0.6, 0.8), so the end
            // point is (-360, -480). A target exactly at the origin normalizes to zero, giving an
            // end point of (0, 0).
            this.TutorialFingerSlide2D.Positions = new System.Collections.Generic.List<Vector2>()
            {
                Vector2.zero,
                -targetPosition.normalized * 600
                
            };
        }
    }
}
