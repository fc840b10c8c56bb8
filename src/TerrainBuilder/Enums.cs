/*
 * Enums for terrain-builder assets, cursor icons and instruments; only InstrumentEnum fixes its
 * integer values explicitly.
 */
namespace TerrainBuilder
{
    public enum TBAssetsEnum
    {
        Cursor,
        Terrain,
        Border,
        DefaultMaskTexture,
        MaterialAlphaBlendColor,
    }

    public enum CursorIconsEnum
    {
        /// <summary>
        /// NULL, being 0, is the default value of any unassigned CursorIconsEnum.
        /// </summary>
        NULL,
        Stamp,
        Eraser,
        Picker,
    }

    public enum InstrumentEnum
    {
        Cursor = 0,
        Picker = 1,
        Stamp = 2,
        Eraser = 3,
        Save = 4,
        Border = 5,
    }
}
