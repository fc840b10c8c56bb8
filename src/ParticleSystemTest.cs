/*
 * Starts each listed particle system at random, with a 0.5% chance per system per frame, which
 * averages one start every 200 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticleSystemTest : MonoBehaviour 
{
	public ParticleSystem[] systems;

    public ParticleSystemTest()
    {
    }

	void Update () 
	{
		foreach (ParticleSystem system in systems)
		{
			if (Random.value < 0.005f) system.Play(true); 
		}
	}

}
