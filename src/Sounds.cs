/*
 * Names seventy-three sound cues, valued 0 to 72 by position; blank lines group related cues
 * without changing values, and the trailing comma after GameAmbient is legal.
 */
namespace Mars
{
    public enum Sounds
    {
        /// <summary>
        /// Four variants, values 0 to 3.
        /// </summary>
        InfantryRiffle01,
        InfantryRiffle02,
        InfantryRiffle03,
        InfantryRiffle04,

        /// <summary>
        /// Six variants, values 4 to 9.
        /// </summary>
        BazookaShot01,
        BazookaShot02,
        BazookaShot03,
        BazookaShot04,
        BazookaShot05,
        BazookaShot06,

        /// <summary>
        /// Values 10 to 15; BigExplosion01 and BigExplosion02 follow as 16 and 17.
        /// </summary>
        Explosion01,
        Explosion02,
        Explosion03,
        Explosion04,
        Explosion05,
        Explosion06,

        BigExplosion01,
        BigExplosion02,

        /// <summary>
        /// Values 18 to 23, then dyno shots at 24 to 27.
        /// </summary>
        MortarShot01,
        MortarShot02,
        MortarShot03,
        MortarShot04,
        MortarShot05,
        MortarShot06,

        DynoShot01,
        DynoShot02,
        DynoShot03,
        DynoShot04,

        HelicopterShot01,
        HelicopterShot02,
        HelicopterShot03,
        HelicopterShot04,

        AlienTurretShot,
        AlienGunAntiunitShot,
        AlienAirTurretShot,

        AlienHunterShot,
        AlienWarriorShot,

        /// <summary>
        /// HelicopterIdle sits apart from the helicopter shots at 28 to 31, taking value 37.
        /// </summary>
        HelicopterIdle,

        HumanMechShot,
        HumanMechLeftStep,
        HumanMechRightStep,

        HumanTankShot,
        HumanTankIdle,

        HumanTurretShot,
        HumanTurretAirShot01,
        HumanTurretAirShot02,
        HumanTurretAirShot03,
        HumanTurretAirShot04,

        /// <summary>
        /// Six shot variants at 48 to 53, then PterosaurDie at 54.
        /// </summary>
        PterosaurShot01,
        PterosaurShot02,
        PterosaurShot03,
        PterosaurShot04,
        PterosaurShot05,
        PterosaurShot06,
        PterosaurDie,

        BlueBonusIdle,
        GreenBonusIdle,
        OrangeBonusIdle,
        BonusPickUp,

        AvatarRotate,
        LeaderShot,

        /// <summary>
        /// Button and dialog cues run from ClickButton at 61 to Negative at 68.
        /// </summary>
        ClickButton,
        BackButton,
        CloseDialog,
        OpenDialog,
        TapDialog,
        StartMission,
        DialogTyping,
        Negative,

        CreateUnit,
        CreateBuilding,

        ClickBuildMenu,

        /// <summary>
        /// GameAmbient is the last value, 72.
        /// </summary>
        GameAmbient,
    }
}
