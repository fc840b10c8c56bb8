/*
 * Names nine UI elements, valued 0 to 8 by position, with the whole enum marked Obsolete.
 */
namespace Mars
{
    [System.Obsolete]
    public enum UIEnum
    {
        MissionRoot,

        DialogWindow,

        TooltipWindow,

        BriefingWindow,

        TutorialFingerTap,

        TutorialFingerTap2D,

        TutorialFingerSlide,

        TutorialFingerSlide2D,

        TutorialWayMarker2D
    }
}
