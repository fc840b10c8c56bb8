/*
 * Cursor modes for ICursor.SetCursor: Idle is 0, Attack is 1.
 */
namespace Mars.UI
{
    public enum CursorType
    {
        Idle,
        Attack,
    }
}
