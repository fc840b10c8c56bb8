/*
 * Keeps a particle trail hovering above a given point and switches emission of its child particle
 * systems on or off. Play and Stop only set a flag, and LateUpdate copies that flag to every
 * system each frame.
 */
using UnityEngine;

namespace Mars
{
	public class SelectionTrail : MonoBehaviour
	{
		/// <summary>
		/// Lifts the trail half a unit above the given position.
		/// </summary>
		const float YOffset = 0.5f;
		bool Emit;
		Transform Transform;
		GameCamera GameCamera;
		ParticleSystem[] ParticleSystems;
		
		void Awake()
		{
			Transform = transform;
			GameCamera = CompositionRoot.GetGameCamera();
			ParticleSystems = GetComponentsInChildren<ParticleSystem>();
		}
		
		void LateUpdate()
		{
			for (int i = 0; i < ParticleSystems.Length; i++)
			{
				var particleSystem = ParticleSystems[i];
				particleSystem.enableEmission = Emit;
			}
		}
		
		public void Play(Vector3 position)
		{
			Emit = true;
			Move(position);
		}
		
		public void Move(Vector3 position)
		{
			Transform.position = position + new Vector3(0, YOffset, 0);
		}
			
		public void Stop()
		{
			Emit = false;
		}
	}
}
