using System.Collections.Generic;
using Evtebex.Utils;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// Keeps the sound sources that are on and applies the volume settings to each by its channel.
	/// The volumes are the game settings' ones, kept in PlayerPrefs. Shutdown stops the sources and
	/// mutes the game: Status is Disabled and both volumes read 0 until the next level is loaded.
	/// </summary>
	public class AudioManager : MonoBehaviour
	{
		private const string MusicVolumePrefName = "MusicVolume";
		private const string SFXVolumePrefName = "SFXVolume";

		private readonly HashSet<IAudioSource> Sources = new HashSet<IAudioSource>();
		private IResourceManager ResourceManager;

		public Status Status { get; private set; }

		public float SFXVolume
		{
			get { return Status == Status.Enabled ? PlayerPrefs.GetFloat(SFXVolumePrefName, 1f) : 0f; }
			set
			{
				PlayerPrefs.SetFloat(SFXVolumePrefName, value);
				SetChannelVolumes();
			}
		}

		public float MusicVolume
		{
			get { return Status == Status.Enabled ? PlayerPrefs.GetFloat(MusicVolumePrefName, 1f) : 0f; }
			set
			{
				PlayerPrefs.SetFloat(MusicVolumePrefName, value);
				SetChannelVolumes();
			}
		}

		private void Awake()
		{
			ResourceManager = CompositionRoot.GetResourceManager();
		}

		public void RegisterSound(IAudioSource source)
		{
			Sources.Add(source);
		}

		public void UnregisterSound(IAudioSource source)
		{
			Sources.Remove(source);
		}

		/// <summary>
		/// The sound's prefab comes from the pool; its source registers while it plays and goes back
		/// to the pool when it has played.
		/// </summary>
		public void PlayOneShot(Sounds sound)
		{
			ResourceManager.GetFromPool<Sounds, IAudioSource>(sound).PlayAndDisable();
		}

		public void Shutdown()
		{
			Status = Status.Disabled;
			foreach (var source in Sources)
			{
				source.Stop();
				source.SetChannelVolume();
			}
		}

		private void OnLevelWasLoaded(int level)
		{
			Status = Status.Enabled;
			SetChannelVolumes();
		}

		private void SetChannelVolumes()
		{
			foreach (var source in Sources)
			{
				source.SetChannelVolume();
			}
		}
	}
}
