using System;

using UnityEngine;

namespace Mars.ContextMenu
{
    /// <summary>
    /// Lets the mission's UI learn when any context menu opens or closes: the menu views raise
    /// the events through it. The empty default handlers let it raise with no subscribers.
    /// </summary>
    public class ContextMenuMediator : IContextMenuMediator
    {
        public event Action MenuHiding = () => {};
        public event Action<Vector2> MenuShowing = position => {};

        public void RaiseMenuHiding()
        {
            MenuHiding();
        }

        public void RaiseMenuShowing(Vector2 position)
        {
            MenuShowing(position);
        }
    }
}
