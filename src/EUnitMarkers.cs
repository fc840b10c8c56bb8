namespace Mars
{
    /// <summary>
    /// Values run 0 to 6 by position; the blank lines group members but do not affect numbering.
    /// </summary>
    public enum EUnitMarkers
    {
        TargetBeacon,
        DestinationBeacon,

        Target,
        PrimaryTarget,

        Selected,
        Selecting,

        Aggression
    }
}
