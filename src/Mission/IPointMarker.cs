/*
 * A showable, hideable point with a world position and a detection radius.
 */
using UnityEngine;

namespace Mars.Mission
{
    public interface IPointMarker
    {
        Vector3 Position { get; }
        float DetectRadius { get; }

        void Show();
        void Hide();
    }
}
