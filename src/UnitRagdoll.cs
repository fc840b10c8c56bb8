/*
 * A unit's ragdoll is shown or hidden by toggling its GameObject. ApplyForce detaches the weapon
 * at its world pose and then adds a velocity change to the body.
 */
using UnityEngine;

public class UnitRagdoll : MonoBehaviour {

	public Rigidbody AnchorRigidbody;
	public Transform WeaponTransform;

	public void ApplyForce(Vector3 force)
	{
		WeaponTransform.SetParent(null, true);
		rigidbody.AddForce(force, ForceMode.VelocityChange);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

}
