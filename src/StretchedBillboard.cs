/*
 * Keeps a stretched quad scaled on enable and turned each frame along its parent's forward
 * direction, rolled relative to the main camera.
 */
using UnityEngine;

using System;

[Obsolete]
public class StretchedBillboard : MonoBehaviour
{
	public float StartSize = 1.0f;
	public float LengthScale = 1.0f;

	void Start ()
	{
	}

	void OnEnable()
	{
		transform.localScale = new Vector3(StartSize, StartSize, StartSize * LengthScale);
	}
	
	void Update ()
	{
		if (Camera.main != null) 
		{
			// The look target is one unit ahead along the parent's forward. The up hint is the
			// direction from the camera to this object, and the call is skipped when there is no
			// main camera.
			transform.LookAt(transform.parent.forward + transform.parent.position, (transform.position - Camera.main.transform.position).normalized);
		}
	}
}
