/*
 * Sound side of the orange bonus. Awake registers the component, creates an idle sound attached to
 * the bonus and a pickup sound, and subscribes to the parent container's Detected event. That
 * event stops the idle sound and plays the pickup one. Pause, Resume and Stop act on both sounds.
 */
using Mars;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
	public class OrangeBonusSound : MonoBehaviour, IUnitSound
	{
		private void Awake()
		{
			UnitComponents.Set(this);
			AudioManager = CompositionRoot.GetAudioManager();
			ResourceManager = CompositionRoot.GetResourceManager();

			IdleAudio = ResourceManager.CreatePrefabInstance<Sounds, IAudioSource>(Sounds.OrangeBonusIdle);
			IdleAudio.SetParent(transform);

			// The pickup sound is placed at the bonus position but not parented, and its volume is
			// set only once, here, from the SFX volume.
			var pickUpObj = ResourceManager.CreatePrefabInstance<Sounds>(Sounds.BonusPickUp);
			pickUpObj.transform.position = transform.position;
			PickUpAudio = pickUpObj.GetComponentAs<IAudioSource>();
			PickUpAudio.Volume = PickUpAudio.DefaultVolume * AudioManager.SFXVolume;

			var container = GetComponentInParent<AbstractBonusContainer>();
			container.Detected += PickUp;
		}

		public void Idle()
		{
			IdleAudio.Play();
		}

		public void Run()
		{
		}

		public void Die()
		{
		}

		public void Stop()
		{
			IdleAudio.Stop();
			PickUpAudio.Stop();
		}

		public void Pause()
		{
			IdleAudio.Pause();
			PickUpAudio.Pause();
		}

		public void Resume()
		{
			IdleAudio.Resume();
			PickUpAudio.Resume();
		}

		private void PickUp()
		{
			IdleAudio.Stop();
			PickUpAudio.Play();
		}

		public void Shot()
		{
		}

		public void StartAttack()
		{
		}

		public void StopAttack()
		{
		}

		private IAudioSource IdleAudio;
		private IAudioSource PickUpAudio;
		private AudioManager AudioManager;
		private Evtebex.Utils.IResourceManager ResourceManager;
	}
}
