/*
 * Single-method contract that sets the cursor to a CursorType value.
 */
namespace Mars.UI
{
    public interface ICursor
    {
        void SetCursor(CursorType type);
    }
}
