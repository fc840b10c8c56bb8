/*
 * Declares a tool that is switched on and off through Enable and Disable.
 */
namespace Mars.ControlTools
{
    public interface IMouseClickTool
    {
        void Enable();

        void Disable();
    }
}
