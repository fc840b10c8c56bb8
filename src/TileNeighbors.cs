namespace Mars
{
    using System;

    /// <summary>
    /// The eight tiles around a tile of the ground grid. Top is the tile with the next higher Y
    /// coordinate, Right the one with the next higher X coordinate.
    /// </summary>
    [Flags]
    public enum TileNeighbors
    {
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8,
        TopLeft = 16,
        TopRight = 32,
        BottomLeft = 64,
        BottomRight = 128
    }
}
