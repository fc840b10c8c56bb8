/*
 * Lists sixteen missions valued 0 to 15 by position; blank lines group entries without affecting
 * values.
 */
namespace Mars
{
    public enum Missions
    {
        /// <summary>
        /// Tutorial is 0, the default value of a Missions variable.
        /// </summary>
        Tutorial,
        AlmostReady,
        WarBegins,
        PermissionToLand,
        GodBlessAviation,

        BreakingCages,
        FarewellOurBrother,
        DesertGhost,
        DesertKnight,
        DesertJellyfish,

        WildWestBigFish,
        DesertDefense,
        WildWestRingleader,

        WinterNights,
        WinterFinal,
        
        DesertLakeVictory
    }
}
