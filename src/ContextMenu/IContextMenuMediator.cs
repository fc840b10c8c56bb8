/*
 * Pairs each of its two events with a Raise method, so any holder can trigger menu show or hide
 * notifications.
 */
using System;

using UnityEngine;

namespace Mars.ContextMenu
{
    public interface IContextMenuMediator
    {
        event Action MenuHiding;
        event Action<Vector2> MenuShowing;

        void RaiseMenuHiding();
        void RaiseMenuShowing(Vector2 position);
    }
}
