/*
 * Switches its own GameObject off 1.2 seconds after each enable. OnEnable restarts the countdown,
 * and once it reaches zero Update does nothing until the next enable.
 */
using UnityEngine;

public class MarkerMoveTo : MonoBehaviour
{
    private const float LifeTime = 1.2f;
    private float LifeTimeCountdown;

    private void OnEnable()
    {
        this.LifeTimeCountdown = LifeTime;
    }

    private void Update()
    {
        if (this.LifeTimeCountdown > 0f)
        {
            this.LifeTimeCountdown -= Time.deltaTime;
            if (this.LifeTimeCountdown <= 0f)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
