/*
 * Moves a finger trail directly to a world position and switches its child particle systems'
 * emission to match the Emit flag. StartIt and StoptIt set the flag, and LateUpdate applies it
 * once per frame without clearing existing particles.
 */
using System;

using UnityEngine;

namespace Mars
{
	[Obsolete]
	public class TrailViewFinger : MonoBehaviour
	{
		ParticleSystem[] ParticleSystems;

		bool Emit;

		void Awake()
		{
			ParticleSystems = GetComponentsInChildren<ParticleSystem>();
		}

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
			transform.position = position;
		}

		void LateUpdate()
		{
			for (int i = 0; i < ParticleSystems.Length; i++) 
			{
				ParticleSystem system = ParticleSystems[i];
				if (system.enableEmission != Emit) 
				{
					system.enableEmission = Emit;
				}
			}
		}
	}
}
