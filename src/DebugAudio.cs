/*
 * Lets a tester flip the pitch of every child AudioSource between 1 and 0: a left mouse click does
 * it in the editor, and the start of the first touch does it on a device.
 */
using UnityEngine;

public class DebugAudio : MonoBehaviour
{
    private AudioSource[] Sources;
    private bool Active;

    public DebugAudio()
    {
    }

    public void Start()
    {
        Sources = GetComponentsInChildren<AudioSource>();
    }

    public void Update()
    {
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Toggle();
            }
        }
        else
        {
            if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
            {
                Toggle();
            }
        }
    }

    /// <summary>
    /// Active starts false, so the first toggle sets the pitch to 1 and the second sets it to 0.
    /// </summary>
    private void Toggle()
    {
        Active = !Active;
        for (int i = 0; i < Sources.Length; i++)
        {
            Sources[i].pitch = (Active) ? 1f : 0f;
        }
    }
}
