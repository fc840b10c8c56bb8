/*
 * Matches the Mobile UpEventType member for member, yet is a distinct type needing a cast between
 * them.
 */
namespace Mars.UserInput.Standalone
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
