/*
 * Hides its game object once Duration seconds have passed after Start. Duration is read when Start
 * runs.
 */
using UnityEngine;
using Evtebex.Utils;

public class ResurrectEffect : MonoBehaviour
{
    UpdateTimer Timer;
    public float Duration = 5f;

    void Start()
    {
        Timer = new UpdateTimer(this.gameObject);
        Timer.SetOnce(Duration, () =>
        {
            gameObject.SetActive(false);
        });
    }
}
