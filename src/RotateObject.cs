/*
 * Spins its transform about the local y axis at RotateSpeed degrees per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float RotateSpeed = 1f;

    void Update()
    {
        transform.localEulerAngles += new Vector3(0, RotateSpeed * Time.deltaTime);
    }
}
