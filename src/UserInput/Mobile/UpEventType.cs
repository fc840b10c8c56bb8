/*
 * Enumerates Up, Tap and DoubleTap; Up is 0, the default value.
 */
namespace Mars.UserInput.Mobile
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    public enum UpEventType
    {
        Up,
        Tap,
        DoubleTap
    }
}
