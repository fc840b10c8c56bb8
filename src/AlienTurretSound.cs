/*
 * Plays this turret's shot sound from one audio source, created in Awake and parented to the unit.
 * Shot only calls Play without stopping first, and Die, Idle, Run, StartAttack and StopAttack have
 * no effect.
 */
using UnityEngine;

namespace Mars
{
	public class AlienTurretSound : MonoBehaviour, IUnitSound
	{
		const float SoundDelay = 0.0f;
		
		IAudioSource AudioSource;
		AudioManager AudioManager;
		Evtebex.Utils.IResourceManager ResourceManager;
		
		void Awake()
		{
			UnitComponents.Set(this);

			AudioManager = CompositionRoot.GetAudioManager();
			ResourceManager = CompositionRoot.GetResourceManager();
			AudioSource = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.AlienTurretShot);
			AudioSource.SetParent(transform);
		}

		public void Shot()
		{
			AudioSource.Play();
		}

		public void Die()
		{			
		}

		public void Stop()
		{
			AudioSource.Stop();
		}

		public void Idle()
		{			
		}

		public void Run()
		{			
		}

		public void Pause()
		{
			AudioSource.Pause();
		}

		public void Resume()
		{
			AudioSource.Resume();
		}

		public void StartAttack()
		{
		}

		public void StopAttack()
		{
		}
	}
}
