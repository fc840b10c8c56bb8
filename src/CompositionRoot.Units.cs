using Evtebex.Utils;
using Mars.ContextMenu;
using Mars.UI;

namespace Mars
{
	public static partial class CompositionRoot
	{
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
	}
}
