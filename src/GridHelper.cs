namespace Mars
{
    /// <summary>
    /// Neighbour sets of a grid tile. Each side's set holds the three tiles along that side,
    /// corners included, so removing it drops every neighbour past an edge of the grid.
    /// </summary>
    public static class GridHelper
    {
        public static TileNeighbors GetAllNeighbors()
        {
            return GetTopNeighbors() | GetBottomNeighbors() | TileNeighbors.Left | TileNeighbors.Right;
        }

        public static TileNeighbors GetLeftNeighbors()
        {
            return TileNeighbors.Left | TileNeighbors.TopLeft | TileNeighbors.BottomLeft;
        }

        public static TileNeighbors GetRightNeighbors()
        {
            return TileNeighbors.Right | TileNeighbors.TopRight | TileNeighbors.BottomRight;
        }

        public static TileNeighbors GetTopNeighbors()
        {
            return TileNeighbors.Top | TileNeighbors.TopLeft | TileNeighbors.TopRight;
        }

        public static TileNeighbors GetBottomNeighbors()
        {
            return TileNeighbors.Bottom | TileNeighbors.BottomLeft | TileNeighbors.BottomRight;
        }
    }
}
