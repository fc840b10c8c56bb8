/*
 * UI view identifiers; several views appear twice, once plainly and once with a PC suffix, as
 * distinct members.
 */
namespace Mars.UI
{
    public enum Views
    {
        /// <summary>
        /// No member sets a value, so numbering runs from 0 in declaration order, and inserting or
        /// reordering one shifts all later members.
        /// </summary>
        MainMenu,
        MainMenuViewPC,
        GameSettingsView,
        PauseGameSettingsView,
        HorizontalMissionSelector,
        VerticalMissionSelector,
        DesertDefenseView,
        HUDView,
        HUDViewPC,
        PauseMenuView,
        PauseMenuViewPC,

        TutorialView,
        AlmostReadyView,

        BaseBuildMenuView,
        TurretMenuView,
        BuildingMenuView,
        KazarmaMenuView,
        FactoryMenuView,


        DesertLakeViktoryView,
        DesertDemoView,
        PermissionToLandView,
        GodBlessAviationView,
        FarewellOurBrotherView,

        DesertGhostView,
        DesertKnightView,
        WildWestBigFishView,
        WildWestRingleaderView,
        BreakingCagesView,

        WinterFinalView,

        DesertJellyfishView,
        WinterNightsView,
        WarBeginsView,

        ContextMenuViewPC,
        /// <summary>
        /// BuildingMenuView is 15 and BuildingMenuViewPC 33, while TurretMenuView is 14 and
        /// TurretMenuViewPC 34, so the pairs share no fixed offset.
        /// </summary>
        BuildingMenuViewPC,
        TurretMenuViewPC,
        KazarmaMenuViewPC,
        FactoryMenuViewPC,

        HeroesMonitorView,

        HumanInfoViewPC,
        AlienInfoViewPC
    };
}
