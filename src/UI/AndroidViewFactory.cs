/*
 * Builds the UI views and widgets from prefabs held by the resource manager. Every factory method
 * instantiates one prefab chosen by a Views or Widgets enum value and reparents it under the
 * caller's transform with worldPositionStays false. It then returns one component from that
 * instance, usually looked up by interface through GetComponentAs. The later methods route through
 * the private Create helper, which does the same three steps that the earlier ones write out by
 * hand. The resource manager, passed in once at construction, is the only state.
 */
using Mars.UI;
using UnityEngine;
using UnityEngine.UI;
using Evtebex.Utils;

namespace Mars.UI
{
    public class AndroidViewFactory : IViewFactory
    {
        /// <summary>
        /// Supplies every prefab instance; set once by the constructor.
        /// </summary>
        private IResourceManager ResourceManager;

        public AndroidViewFactory(IResourceManager resources)
        {
            this.ResourceManager = resources;
        }

        public IMainMenuView CreateMainMenuView(Transform parent)
        {
            // false in SetParent below keeps the prefab's local layout, so a view placed under a
            // panel takes its position relative to that panel.
            var go = this.ResourceManager.CreatePrefabInstance<Views>(Views.MainMenu);

            go.transform.SetParent(parent, false);

            var mainView = go.GetComponentAs<IMainMenuView>();

            return mainView;
        }

        public IHUDView CreateHUDView(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Views>(Views.HUDView);

            go.transform.SetParent(parent, false);

            // Looked up by the concrete HUDView type and returned as IHUDView.
            var hud = go.GetComponentAs<HUDView>();

            return hud;
        }

        public IPauseMenuView CreatePauseMenuView(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Views>(Views.PauseMenuView);

            go.transform.SetParent(parent, false);

            var mainView = go.GetComponentAs<IPauseMenuView>();

            return mainView;
        }

        public ICharacterDialogBox CreateCharacterDialogBox(Transform parent)
        {
            // Uses the same prefab as CreateCharacterDialogWidget, so both return a character
            // dialog box built the same way.
            var go = this.ResourceManager.CreatePrefabInstance<Widgets>(Widgets.CharacterDialogBox);

            go.transform.SetParent(parent, false);

            var box = go.GetComponentAs<ICharacterDialogBox>();

            return box;
        }

        public IVictoryDialogBox CreateVictoryDialogBox(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Widgets>(Widgets.VictoryDialogBox);

            go.transform.SetParent(parent, false);

            var box = go.GetComponentAs<IVictoryDialogBox>();

            return box;
        }

        public IDefeatDialogBox CreateDefeatDialogBox(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Widgets>(Widgets.DefeatDialogBox);

            go.transform.SetParent(parent, false);

            var box = go.GetComponentAs<IDefeatDialogBox>();

            return box;
        }

        public ITutorialDoubleAction CreateDoubleAction(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Widgets>(Widgets.FingerDoubleTap);

            go.transform.SetParent(parent, false);

            var tut = go.GetComponentAs<ITutorialDoubleAction>();

            return tut;
        }

        public ITutorialSlideAction CreateSlideAction(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Widgets>(Widgets.FingerSlide);

            go.transform.SetParent(parent, false);

            var tut = go.GetComponentAs<ITutorialSlideAction>();

            return tut;
        }

        public ITutorialSingleAction CreateSingleAction(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Widgets>(Widgets.FingerTap);

            go.transform.SetParent(parent, false);

            var tut = go.GetComponentAs<ITutorialSingleAction>();

            return tut;
        }

        public ITutorialRectSelection CreateRectSelection(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Widgets>(Widgets.FingerRectSelect);
            go.transform.SetParent(parent, false);

            var tut = go.GetComponentAs<ITutorialRectSelection>();

            return tut;
        }

        public Button CreateLoadingContinueButton(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Widgets>(Widgets.LoadingContinueButton);
            go.transform.SetParent(parent, false);
            // Plain Unity GetComponent here, since Button is a concrete component type.
            var button = go.GetComponent<Button>();
            return button;
        }

        public MessageView CreatePauseMessageView(Transform parent)
        {
            var go = this.ResourceManager.CreatePrefabInstance<Widgets>(Widgets.MessageView);
            go.transform.SetParent(parent, false);
            // Unlike the other methods, this one also zeroes the local position, putting the
            // message view at its parent's origin.
            go.transform.localPosition = Vector3.zero;
            var messageView = go.GetComponent<MessageView>();
            return messageView;
        }

        /// <summary>
        /// TEnum carries the constraint set used for enum type parameters so it can be passed to
        /// CreatePrefabInstance; T only has to be a class, so interfaces and components both fit.
        /// For example, Create&lt;Widgets, IObjectivesWidget&gt;(Widgets.Objectives, parent)
        /// instantiates the Objectives prefab under parent and returns its IObjectivesWidget
        /// component.
        /// </summary>
        private T Create<TEnum, T>(TEnum prefab, Transform parent) where TEnum : struct, System.IComparable, System.IConvertible, System.IFormattable where T : class
        {
            var go = this.ResourceManager.CreatePrefabInstance<TEnum>(prefab);
            go.transform.SetParent(parent, false);
            return go.GetComponentAs<T>();
        }

        public IGameSettingsView CreateGameSettingsView(Transform parent)
        {
            return Create<Views, IGameSettingsView>(Views.GameSettingsView, parent);
        }

        /// <summary>
        /// Same view interface as CreateGameSettingsView, but built from a separate prefab for the
        /// pause menu.
        /// </summary>
        public IGameSettingsView CreatePauseGameSettingsView(Transform parent)
        {
            return Create<Views, IGameSettingsView>(Views.PauseGameSettingsView, parent);
        }

        public IHeroesMonitorView CreateHeroesMonitorView(Transform parent)
        {
            return Create<Views, IHeroesMonitorView>(Views.HeroesMonitorView, parent);
        }

        public ICharacterDialogBox CreateCharacterDialogWidget(Transform parent)
        {
            return Create<Widgets, ICharacterDialogBox>(Widgets.CharacterDialogBox, parent);
        }

        public ITutorialSingleAction CreateLeftClickHint(Transform parent)
        {
            return Create<Widgets, ITutorialSingleAction>(Widgets.MouseLeftClick, parent);
        }

        public ITutorialSingleAction CreateRightClickHint(Transform parent)
        {
            return Create<Widgets, ITutorialSingleAction>(Widgets.MouseRightClick, parent);
        }

        public ITutorialSingleAction CreateAttackClickHint(Transform parent)
        {
            return Create<Widgets, ITutorialSingleAction>(Widgets.MouseAttackClick, parent);
        }

        public IObjectivesWidget CreateObjectivesWidget(Transform parent)
        {
            return Create<Widgets, IObjectivesWidget>(Widgets.Objectives, parent);
        }

        public Button CreateSkipBriefingButton(Transform parent)
        {
            // Here Button goes through GetComponentAs, whereas CreateLoadingContinueButton uses
            // GetComponent.
            return Create<Widgets, Button>(Widgets.SkipBriefingButton, parent);
        }

        public IWidget CreateLetterboxWidget(Transform parent)
        {
            return Create<Widgets, IWidget>(Widgets.LetterboxWidget, parent);
        }
    }
}
