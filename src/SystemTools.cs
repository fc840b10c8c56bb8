/*
 * Names eight system tools, valued 0 to 7 by position.
 */
namespace Mars
{
    public enum SystemTools
    {
        Configuration,

        AttackMouseClick,

        SelectionTrail,

        SelectionRect,

		GameCamera,

		GameCameraPC,

        Localization,

        Analytics
    }
}
