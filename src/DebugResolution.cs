/*
 * Switches quality levels at runtime: key 1 selects quality index 0 and key 2 selects index 1.
 */
using UnityEngine;

public class DebugResolution : MonoBehaviour 
{
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            QualitySettings.SetQualityLevel(0);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            QualitySettings.SetQualityLevel(1);
        }
    }
}
