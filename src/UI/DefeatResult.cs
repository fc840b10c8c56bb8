/*
 * Values that defeat dialogs' promises yield and that IMission.Defeat accepts: Menu is 0, Restart
 * is 1.
 */
namespace Mars.UI
{
    public enum DefeatResult
    {
        Menu,
        Restart,
    }
}
