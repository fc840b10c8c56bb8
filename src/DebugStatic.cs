/*
 * Logs the object's static flag before and after setting it in Awake, then again in Start and on
 * every frame, showing whether a runtime change to isStatic holds.
 */
using UnityEngine;

public class DebugStatic : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        Debug.Log("Awake Cube is static: " + gameObject.isStatic);

        gameObject.isStatic = true;

        Debug.Log("Awake Cube is static: " + gameObject.isStatic);
    }

    void Start()
    {
        Debug.Log("Start Cube is static: " + gameObject.isStatic);
    }

    void Update()
    {
        Debug.Log("Update Cube is static: " + gameObject.isStatic);
    }
} 
