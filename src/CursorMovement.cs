/*
 * Animates an object on unscaled time, so pausing time scale does not stop it: a spin about the Y
 * axis, a sine pulse of scale around initialScale, and an optional shrink that ends by
 * deactivating the object. Awake enables spin and pulse once from the inspector values, Start
 * seeds the scale state and starts the delayed shrink, and Update applies the enabled effects each
 * frame.
 */
using System.Collections;
using UnityEngine;

public class CursorMovement : MonoBehaviour
{
	private bool canSpin;
	public float spinRate;

	private bool canScale;
	public float scalePulseAmount = 0.25f;
	public float scalePulseSpeed = 3.0f;
	public float initialScale = 1.0f;
	private float currentScale;
	private bool shrinkAway;
	private float shrinkScale;
	public bool shrinkAfterTime;
	public float shrinkDelay = 3.0f;
	public float shrinkRate;

	void Awake ()
	{
		if (spinRate != 0)
		{
			canSpin = true;
		}
		if (scalePulseAmount != 0 && scalePulseSpeed != 0)
		{
			canScale = true;
		}
	}

	IEnumerator Start ()
	{
		shrinkScale = initialScale;
		currentScale = initialScale;
		if (shrinkAfterTime)
		{
			yield return new WaitForSeconds(shrinkDelay);
			shrinkAway = true;
			// The shrink begins from the pulse scale at the moment of the switch, not from
			// initialScale.
			shrinkScale = currentScale;
		}
		yield return null;
	}

	void Update ()
	{
		if (canSpin)
		{
			transform.Rotate(0, spinRate * Time.unscaledDeltaTime, 0);
		}
		
		if (canScale)
		{
			currentScale = Mathf.Sin(Time.unscaledTime * scalePulseSpeed) * scalePulseAmount + initialScale;
			transform.localScale = Vector3.one * currentScale;
		}
		
		if (shrinkAway)
		{
			shrinkScale = Mathf.Lerp(shrinkScale, 0, Time.unscaledDeltaTime * shrinkRate);
			// Lerp only approaches zero, so this cutoff ends the shrink; it also overrides the
			// pulse scale set earlier in the frame.
			if (shrinkScale > 0.01)
			{
				gameObject.transform.localScale = Vector3.one * shrinkScale;
			}
			else
			{
				shrinkAway = false;
				gameObject.SetActive(false);
			}
		}
	}

	public void SetInitialScale (float data)
	{
		initialScale = data;
		shrinkScale = initialScale;
		currentScale = initialScale;
		gameObject.transform.localScale = Vector3.one * initialScale;
	}
}
