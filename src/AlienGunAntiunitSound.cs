/*
 * Plays the shot sound for this unit type from one audio source, created in Awake from a prefab
 * and parented to the unit so it follows it. Shot, Stop, Pause and Resume drive that source, and
 * the other IUnitSound calls have no effect.
 */
using UnityEngine;

namespace Mars
{
	public class AlienGunAntiunitSound : MonoBehaviour, IUnitSound
	{
		IAudioSource AudioSource;
		AudioManager AudioManager;
		Evtebex.Utils.IResourceManager ResourceManager;

		void Awake()
		{
			UnitComponents.Set(this);
			AudioManager = CompositionRoot.GetAudioManager();
			ResourceManager = CompositionRoot.GetResourceManager();
			AudioSource = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.AlienGunAntiunitShot);
			AudioSource.SetParent(transform);
		}

		public void Shot()
		{
			// Stopping first means each shot starts the sound again instead of overlapping a shot
			// still playing.
			AudioSource.Stop();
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
