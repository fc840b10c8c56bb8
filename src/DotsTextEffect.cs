/*
 * Animates an ellipsis on the attached UI Text, cycling through empty, one, two and three dots and
 * holding each for 0.4 seconds, so one full cycle takes 1.6 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DotsTextEffect : MonoBehaviour 
{
    private const float Time = 0.4f;
    private Text Text;

    public DotsTextEffect()
    {
    }

    private void Awake()
    {
        Text = GetComponent<Text>();
    }

    private void Start()
    {
        StartCoroutine(Animate());
    }

    /// <summary>
    /// Loops with no exit; the cycle runs for as long as the coroutine does.
    /// </summary>
    private IEnumerator Animate()
    {
        while (true)
        {
            Text.text = string.Empty;
            yield return new WaitForSeconds(Time);
            Text.text = ".";
            yield return new WaitForSeconds(Time);
            Text.text = "..";
            yield return new WaitForSeconds(Time);
            Text.text = "...";
            yield return new WaitForSeconds(Time);
        }
    }
}
