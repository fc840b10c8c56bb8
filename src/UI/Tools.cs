/*
 * Tool kinds valued 0 to 3 in declaration order, including a PC sprite manager variant.
 */
namespace Mars.UI
{
    public enum Tools
    {
        SpriteManager,
        SpriteManagerPC,
        AudioManager,
        LoadingScreen,
    }
}
