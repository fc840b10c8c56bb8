/*
 * Orbit rotation that either turns straight to Euler angles or follows screen-space drag deltas.
 */
using UnityEngine;

public interface IOrbitMovement
{
    void RotateTo(Vector2 euler);
    void ManualRotate(Vector2 screenDelta);
    void EndManualRotation(Vector2 screenDelta);
}
