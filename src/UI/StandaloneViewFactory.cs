/*
 * Each public method picks a prefab key and passes it to Create. Full screens come from the Views
 * enum, and dialogs, hints and buttons come from the Widgets enum. Every call makes a new
 * instance. The two settings methods return the same interface from different prefabs, so the main
 * menu and the pause menu each get their own panel. The factory keeps only the resource manager;
 * it holds no reference to what it creates, so each caller owns its instance.
 */
using System;
using Evtebex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Mars.UI
{
	/// <summary>
	/// The PC counterpart of AndroidViewFactory: each Create method instantiates a fresh PC prefab
	/// under the parent, keeping the prefab's local layout, and returns its matching component.
	/// </summary>
	public class StandaloneViewFactory : IViewFactory
	{
		private IResourceManager ResourceManager;

		/// <summary>
		/// This one resource manager must hold both the Views and the Widgets prefabs.
		/// </summary>
		public StandaloneViewFactory(IResourceManager resources)
		{
			this.ResourceManager = resources;
		}

		/// <summary>
		/// The constraints admit enums such as Views and Widgets. T is only required to be a class,
		/// so interfaces such as IHUDView can be asked for.
		/// </summary>
		private T Create<TEnum, T>(TEnum prefab, Transform parent) where TEnum : struct, IComparable, IConvertible, IFormattable where T : class
		{
			var go = this.ResourceManager.CreatePrefabInstance<TEnum>(prefab);
			// Parenting happens before the component is looked up, so the object the caller gets
			// already sits under parent.
			go.transform.SetParent(parent, false);
			return go.GetComponentAs<T>();
		}

		public IHUDView CreateHUDView(Transform parent)
		{
			return Create<Views, IHUDView>(Views.HUDViewPC, parent);
		}

		public IMainMenuView CreateMainMenuView(Transform parent)
		{
			return Create<Views, IMainMenuView>(Views.MainMenuViewPC, parent);
		}

		public IGameSettingsView CreateGameSettingsView(Transform parent)
		{
			return Create<Views, IGameSettingsView>(Views.GameSettingsView, parent);
		}

		public IGameSettingsView CreatePauseGameSettingsView(Transform parent)
		{
			// The same interface as the main menu's settings panel, built from a separate prefab.
			return Create<Views, IGameSettingsView>(Views.PauseGameSettingsView, parent);
		}

		public IPauseMenuView CreatePauseMenuView(Transform parent)
		{
			return Create<Views, IPauseMenuView>(Views.PauseMenuViewPC, parent);
		}

		public IHeroesMonitorView CreateHeroesMonitorView(Transform parent)
		{
			return Create<Views, IHeroesMonitorView>(Views.HeroesMonitorView, parent);
		}

		public ICharacterDialogBox CreateCharacterDialogWidget(Transform parent)
		{
			return Create<Widgets, ICharacterDialogBox>(Widgets.CharacterDialogWidgetPC, parent);
		}

		public ICharacterDialogBox CreateCharacterDialogBox(Transform parent)
		{
			// Both this method and the one above return ICharacterDialogBox, each from its own
			// prefab.
			return Create<Widgets, ICharacterDialogBox>(Widgets.CharacterDialogBoxPC, parent);
		}

		public IVictoryDialogBox CreateVictoryDialogBox(Transform parent)
		{
			return Create<Widgets, IVictoryDialogBox>(Widgets.VictoryDialogBoxPC, parent);
		}

		public IDefeatDialogBox CreateDefeatDialogBox(Transform parent)
		{
			return Create<Widgets, IDefeatDialogBox>(Widgets.DefeatDialogBoxPC, parent);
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

		public ITutorialSingleAction CreateSingleAction(Transform parent)
		{
			// Uses the 2D left-click prefab, not the world one that CreateLeftClickHint uses.
			return Create<Widgets, ITutorialSingleAction>(Widgets.MouseLeftClick2D, parent);
		}

		public ITutorialSlideAction CreateSlideAction(Transform parent)
		{
			return Create<Widgets, ITutorialSlideAction>(Widgets.FingerSlide, parent);
		}

		public ITutorialDoubleAction CreateDoubleAction(Transform parent)
		{
			return Create<Widgets, ITutorialDoubleAction>(Widgets.FingerDoubleClick, parent);
		}

		public ITutorialRectSelection CreateRectSelection(Transform parent)
		{
			return Create<Widgets, ITutorialRectSelection>(Widgets.MouseRectSelect, parent);
		}

		public IObjectivesWidget CreateObjectivesWidget(Transform parent)
		{
			return Create<Widgets, IObjectivesWidget>(Widgets.Objectives, parent);
		}

		public Button CreateSkipBriefingButton(Transform parent)
		{
			// A plain Button; the caller wires its onClick.
			return Create<Widgets, Button>(Widgets.SkipBriefingButton, parent);
		}

		public MessageView CreatePauseMessageView(Transform parent)
		{
			return Create<Widgets, MessageView>(Widgets.MessageViewPC, parent);
		}

		public IWidget CreateLetterboxWidget(Transform parent)
		{
			return Create<Widgets, IWidget>(Widgets.LetterboxWidget, parent);
		}

		public Button CreateLoadingContinueButton(Transform parent)
		{
			return Create<Widgets, Button>(Widgets.LoadingContinueButtonPC, parent);
		}
	}
}
