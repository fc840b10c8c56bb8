using UnityEngine;

namespace Mars.UI
{
    public static class ViewHelper
    {
        /// <summary>
        /// The point of a centred panel of panelSize over which a world position is seen: the
        /// screen centre is (0,0) and the screen corners are the panel's corners. For example, a
        /// point seen at the right edge of the screen on a 1280 wide panel gives x = 640.
        /// </summary>
        public static Vector2 WorldToPanelPosition(Camera camera, Vector3 worldPosition, Vector2 panelSize)
        {
            var viewport = camera.WorldToViewportPoint(worldPosition);
            return new Vector2((viewport.x - 0.5f) * panelSize.x, (viewport.y - 0.5f) * panelSize.y);
        }
    }
}
