/*
 * Test harness for two looping clips on the legacy Animation component. It starts by crossfading
 * to the first clip, and each press of the space key switches clips with a 0.1 second crossfade.
 */
using UnityEngine;

public class DebugHunterAnimator : MonoBehaviour 
{
    private Animation Animation;
    public AnimationClip FirstLayerClip;
    public AnimationClip SecondLayerClip;
    private bool IsSecondLayer;

    public DebugHunterAnimator()
    {
    }

    private void Awake()
    {
        Animation = GetComponent<Animation>();
        Animation.AddClip(FirstLayerClip, "First");
        Animation.AddClip(SecondLayerClip, "Second");
        Animation["Second"].wrapMode = WrapMode.Loop;
        Animation["First"].wrapMode = WrapMode.Loop;
        // On a higher layer, the second clip overrides the first while the first keeps running
        // underneath it.
        Animation["Second"].layer = 2;
    }

    private void Start()
    {
        Animation.Play();
        Animation.CrossFade("First");
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (IsSecondLayer)
            {
                // StopAll is needed because Second sits on layer 2; a crossfade limited to layer 0
                // would leave Second overriding First.
                Animation.CrossFade("First", 0.1f, PlayMode.StopAll);
                IsSecondLayer = false;
            }
            else
            {
                Animation.CrossFade("Second", 0.1f);
                IsSecondLayer = true;
            }
        }
	}
}
