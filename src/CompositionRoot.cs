using System;
using System.Collections.Generic;
using Evtebex.Utils;
using Mars.ContextMenu;
using Mars.Mission;
using Mars.UI;
using Mars.UserInput;
using Mars.UserInput.Standalone;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// The composition root. Each GetX hands out one shared instance, made on first use. Services of
	/// the game live as long as the engine keeps its objects; services of a level, and the objects
	/// that a level registers, are dropped with the level.
	/// </summary>
	public static class CompositionRoot
	{
		private static GameObject GameScope;
		private static GameObject LevelScope;
		private static readonly Dictionary<Type, object> GameServices = new Dictionary<Type, object>();
		private static readonly Dictionary<Type, object> LevelServices = new Dictionary<Type, object>();
		private static readonly Dictionary<Type, Delegate> Waiting = new Dictionary<Type, Delegate>();

		/// <summary>
		/// The object that carries the game's services; it survives level loads.
		/// </summary>
		private static GameObject GetGameScope()
		{
			if (GameScope == null) {
				GameServices.Clear();
				GameScope = new GameObject("CompositionRoot");
				UnityEngine.Object.DontDestroyOnLoad(GameScope);
			}
			return GameScope;
		}

		/// <summary>
		/// The object that carries the level's services; a level load destroys it.
		/// </summary>
		private static GameObject GetLevelScope()
		{
			if (LevelScope == null) {
				LevelServices.Clear();
				Waiting.Clear();
				LevelScope = new GameObject("CompositionRoot.Level");
				// Made with the level, so that its last-awake actions come before the Starts of the
				// level's scripts, which the callers of RunOnLastAwake rely on.
				GetExecuteManager();
			}
			return LevelScope;
		}

		private static T ForGame<T>(Func<T> create)
		{
			GetGameScope();
			return Get(GameServices, create);
		}

		private static T ForLevel<T>(Func<T> create)
		{
			GetLevelScope();
			return Get(LevelServices, create);
		}

		private static T Get<T>(Dictionary<Type, object> services, Func<T> create)
		{
			object service;
			// A destroyed engine object compares equal to null and is made anew.
			if (services.TryGetValue(typeof(T), out service) && !(service is UnityEngine.Object && (UnityEngine.Object)service == null)) {
				return (T)service;
			}
			var created = create();
			services[typeof(T)] = created;
			return created;
		}

		/// <summary>
		/// Registers an object of the level and calls back everyone who waits for it.
		/// </summary>
		private static void Set<T>(T value)
		{
			GetLevelScope();
			LevelServices[typeof(T)] = value;
			Delegate waiting;
			if (Waiting.TryGetValue(typeof(T), out waiting)) {
				Waiting.Remove(typeof(T));
				((Action<T>)waiting)(value);
			}
		}

		/// <summary>
		/// Calls back at once when the object is registered, else when it gets registered.
		/// </summary>
		private static void Get<T>(Action<T> callback)
		{
			GetLevelScope();
			object value;
			if (LevelServices.TryGetValue(typeof(T), out value)) {
				callback((T)value);
				return;
			}
			Delegate waiting;
			Waiting[typeof(T)] = Waiting.TryGetValue(typeof(T), out waiting) ? Delegate.Combine(waiting, callback) : callback;
		}

		private static T FromPool<TEnum, T>(TEnum prefab) where TEnum : struct, IComparable, IConvertible, IFormattable where T : Component
		{
			var component = GetResourceManager().GetFromPool<TEnum, T>(prefab);
			UnityEngine.Object.DontDestroyOnLoad(component.gameObject);
			return component;
		}

		public static IGame GetGame()
		{
			return ForGame<IGame>(() => new Game());
		}

		public static IResourceManager GetResourceManager()
		{
			return ForGame<IResourceManager>(() => new ResourceManager());
		}

		public static IEnumCache GetEnumCache()
		{
			return ForGame<IEnumCache>(() => new EnumCache());
		}

		public static IConfiguration GetConfiguration()
		{
			return ForGame<IConfiguration>(() => new Configuration());
		}

		public static ILocalization GetLocalization()
		{
			return ForGame<ILocalization>(() => new Localization());
		}

		public static IAnalytics GetAnalytics()
		{
			return ForGame<IAnalytics>(() => new MockupAnalytics());
		}

		public static MissionNames GetMissionNames()
		{
			return ForGame(() => new MissionNames(GetLocalization()));
		}

		/// <summary>
		/// The platform the engine reports, Android or the PC: its scene names and its view factory.
		/// </summary>
		public static IPlatform GetPlatform()
		{
			return ForGame<IPlatform>(() => Application.platform == RuntimePlatform.Android
				? (IPlatform)new AndroidPlatform(GetResourceManager())
				: new StandalonePlatform(GetResourceManager()));
		}

		public static IViewFactory GetViewFactory()
		{
			return ForGame(() => GetPlatform().GetViewFactory());
		}

		public static LoadingScreen GetLoadingScreen()
		{
			return ForGame(() => FromPool<Tools, LoadingScreen>(Tools.LoadingScreen));
		}

		public static SpriteManager GetSpriteManager()
		{
			return ForGame(() => FromPool<Tools, SpriteManager>(Tools.SpriteManagerPC));
		}

		public static ITimers GetTimers()
		{
			return ForLevel<ITimers>(() => GetLevelScope().AddComponent<Timers>());
		}

		public static MessageKeeper GetMessageKeeper()
		{
			return ForLevel(() => new MessageKeeper());
		}

		public static MissionUIRoot GetMissionUIRoot()
		{
			return ForLevel(() => GetResourceManager().GetFromPool<Widgets, MissionUIRoot>(Widgets.MissionUIRoot));
		}

		/// <summary>
		/// The level's camera rig, or one made from its prefab when the level has none.
		/// </summary>
		public static GameCamera GetGameCamera()
		{
			return ForLevel(() => {
				var gameCamera = UnityEngine.Object.FindObjectOfType<GameCamera>()
					?? GetResourceManager().GetFromPool<SystemTools, GameCamera>(SystemTools.GameCameraPC);
				if (gameCamera.MainCamera == null) {
					gameCamera.MainCamera = gameCamera.GetComponentInChildren<Camera>();
				}
				return gameCamera;
			});
		}

		public static void SetCurrentMission(IMission mission)
		{
			Set(mission);
		}

		public static void GetCurrentMission(Action<IMission> callback)
		{
			Get(callback);
		}

		public static void SetMissionSelector(IMissionSelector missionSelector)
		{
			Set(missionSelector);
		}

		public static void GetMissionSelector(Action<IMissionSelector> callback)
		{
			Get(callback);
		}

		public static void SetMainMenu(IMainMenu mainMenu)
		{
			Set(mainMenu);
		}

		public static void GetMainMenu(Action<IMainMenu> callback)
		{
			Get(callback);
		}

		public static void SetOrbitMovement(IOrbitMovement orbitMovement)
		{
			Set(orbitMovement);
		}

		public static void GetOrbitMovement(Action<IOrbitMovement> callback)
		{
			Get(callback);
		}

		/// <summary>
		/// The level's queue of actions that wait for every Awake of the frame.
		/// </summary>
		public static IExecuteManager GetExecuteManager()
		{
			return ForLevel<IExecuteManager>(() => GetLevelScope().AddComponent<ExecuteManager>());
		}

		public static AudioManager GetAudioManager()
		{
			return ForGame(() => FromPool<Tools, AudioManager>(Tools.AudioManager));
		}

		public static IUnitRepository GetUnitRepository()
		{
			return ForLevel<IUnitRepository>(() => new UnitRepository());
		}

		public static IArmy GetHumanArmy()
		{
			return GetHumanArmyCommands();
		}

		public static IPlayerCommands GetPlayerCommands()
		{
			return GetHumanArmyCommands();
		}

		public static IArmy GetAlienArmy()
		{
			return ForLevel<IArmy>(() => new AlienArmy(GetUnitRepository(), GetUnitInfoView(Views.AlienInfoViewPC)));
		}

		public static ISpawnerMediator GetSpawnerMediator()
		{
			return ForLevel<ISpawnerMediator>(() => new SpawnerMediator());
		}

		public static ILoadBalancer GetDetectorBalancer()
		{
			return ForLevel<ILoadBalancer>(() => GetLevelScope().AddComponent<FrameLoadBalancer>());
		}

		/// <summary>
		/// One HumanArmy serves as the player's army and as the commands a mission waits for.
		/// </summary>
		private static HumanArmy GetHumanArmyCommands()
		{
			return ForLevel(() => new HumanArmy(GetUnitRepository(), GetUnitInfoView(Views.HumanInfoViewPC), GetResourceManager()));
		}

		/// <summary>
		/// Each army shows the info of its selected unit on the HUD panel.
		/// </summary>
		private static IUnitInfoViewPC GetUnitInfoView(Views prefab)
		{
			var unitInfoView = GetResourceManager().CreatePrefabInstance<Views, IUnitInfoViewPC>(prefab);
			unitInfoView.SetParent(GetMissionUIRoot().HUDPanel);
			unitInfoView.Hide();
			return unitInfoView;
		}

		/// <summary>
		/// The level's input: the dispatcher and the PC input that feeds it, on the level's scope
		/// object. The scene's GameCamera must exist first.
		/// </summary>
		public static IUserInput GetUserInput()
		{
			return ForLevel<IUserInput>(() => {
				var scope = GetLevelScope();
				scope.AddComponent<UserInputDispatcher>();
				return scope.AddComponent<StandaloneUserInput>();
			});
		}

		public static IContextMenuMediator GetContextMenuMediator()
		{
			return ForLevel<IContextMenuMediator>(() => new ContextMenuMediator());
		}

		public static ICursor GetCursor()
		{
			return ForLevel<ICursor>(() => new Mars.UI.Cursor(GetSpriteManager()));
		}

		public static SelectionTrail GetSelectionTrail()
		{
			return ForLevel(() => GetResourceManager().GetFromPool<SystemTools, SelectionTrail>(SystemTools.SelectionTrail));
		}

		/// <summary>
		/// The prefab is a canvas whose scaler matches the screen height, with the rectangle as a
		/// child.
		/// </summary>
		public static SelectionRect GetSelectionRect()
		{
			return ForLevel(() => GetResourceManager().GetFromPool<SystemTools>(SystemTools.SelectionRect).GetComponentInChildren<SelectionRect>());
		}
	}
}
