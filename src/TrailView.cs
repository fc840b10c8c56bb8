/*
 * Places a selection trail on the terrain under a viewport point and switches its child particle
 * systems on or off. StartIt and StoptIt only set the Emit flag. LateUpdate applies that flag to
 * the particle systems once per frame, so the emission state follows the last call made in the
 * frame. The parent SelectionTrail is looked up in Awake.
 */
using UnityEngine;

using Mars;

public class TrailView : MonoBehaviour
{
	ParticleSystem[] ParticleSystems;
	Mars.SelectionTrail TrailController;

	bool Emit;

	void Awake()
	{
		ParticleSystems = GetComponentsInChildren<ParticleSystem>();
		TrailController = GetComponentInParent<Mars.SelectionTrail>();
	}

	void OnEnable()
	{
		transform.rotation = new Quaternion();
	}

	/// <summary>
	/// "start" and "stop" functions  of the trail.
	/// it uses raycast.
	/// </summary>
	/// <param name="position">Position.</param>
	public void StartIt(Vector3 position)
	{
		MoveIt(position);
		Emit = true;
	}

	public void StoptIt(Vector3 position)
	{
		Emit = false;
		MoveIt(position);
	}

	public void MoveIt(Vector3 position)
    {
        string layerTerrain = Mars.Layers.ApexTerrain.GetName();
		int layerMaskTerrain = LayerMask.NameToLayer(layerTerrain);              //Layer Terrain
		// NameToLayer returns a layer index, and shifting 1 by it builds the single-layer raycast
		// mask; layer 8, for example, gives 256.
		int layerMaskTerrainLayers = 1<<layerMaskTerrain;
		Debug.Log (position);
		RaycastHit Hit;
		// The position is a viewport point (0 to 1 across the screen) cast from the main camera
		// against terrain only, up to 10000 units. On a miss the trail stays where it was.
		if (Physics.Raycast(Camera.main.ViewportPointToRay(position), out Hit, 10000.0f, layerMaskTerrainLayers))
		{
			Debug.Log (Hit.point);
			// Lifted half a unit so that the particles sit above the ground surface.
			transform.position = Hit.point + new Vector3(0.0f, 0.5f, 0.0f);
		}
    }
		
	void LateUpdate()
	{
		for (int i = 0; i < ParticleSystems.Length; i++) 
		{
			ParticleSystem system = ParticleSystems[i];
			// Systems change only when their state differs from Emit, so existing particles are
			// cleared once per switch rather than every frame.
			if (system.enableEmission != Emit) 
			{
				system.Clear();
				system.enableEmission = Emit;
			}
		}
	}
}
