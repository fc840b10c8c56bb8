/*
 * Widget identifiers, covering dialog boxes, scroll items, input hint markers, counters and info
 * widgets, several with a PC-suffixed twin.
 */
namespace Mars.UI
{
    public enum Widgets
    {
        /// <summary>
        /// Values are implicit from 0 in declaration order, so MissionUIRoot is 0 and inserting a
        /// member renumbers all later ones.
        /// </summary>
        MissionUIRoot,
        CharacterDialogBox,
        CharacterDialogBoxPC,
        CharacterDialogWidgetPC,
        VictoryDialogBox,
        DefeatDialogBox,

        VictoryDialogBoxPC,
        DefeatDialogBoxPC,

        SpriteManager,
        MissionScrollItem,
        MissionScrollItemPC,
        SettingsScrollItem,

        MouseLeftClick,
        MouseLeftClick2D,
        MouseLeftClick2DBig,
        MouseClick2DBig,
        MouseRightClick,
        MouseAttackClick,
        FingerDoubleClick,
        FingerDoubleTap,
        FingerTap,
        ArrowHint,

        //MissionHints
        TutorialFingerTap2D,
        /// <summary>
        /// The MissionHints label only groups members, and numbering runs on unbroken:
        /// TutorialFingerTap2D is 22 and TutorialWayMarker2D 23.
        /// </summary>
        TutorialWayMarker2D,
        TutorialWayArrows2D,
        FingerSlide,
        FingerSlide2D,
        FingerRectSelect,
        MouseRectSelect,
        ScreenArrows,
        TrailParticles,

        MessageView,
        MessageViewPC,

        ItemCounter,
        ItemCounterPC,

        RecordPanel,
        SplashText,

        LoadingContinueButton,
        LoadingContinueButtonPC,

        HumanInfoWidget,
        AlienInfoWidget,

        Objectives,
        ObjectiveItem,
        LetterboxWidget,

        SkipBriefingButton,

        HeroesMonitorItem
    };
}
