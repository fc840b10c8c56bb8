using System.Collections;
using Evtebex.Async;
using UnityEngine;

namespace Mars
{
	/// <summary>
	/// A game sound played by the engine AudioSource on its object. DefaultVolume is the volume the
	/// prefab was made with, and the channel's setting scales it. While enabled the source is
	/// registered with the AudioManager, so volume changes and Shutdown reach it.
	/// </summary>
	public abstract class BaseAudioSource : MonoBehaviour, IAudioSource
	{
		protected AudioManager AudioManager;
		private AudioSource Source;

		public bool IsPlaying
		{
			get { return Source.isPlaying; }
		}

		public float Volume
		{
			get { return Source.volume; }
			set { Source.volume = value; }
		}

		public float Pitch
		{
			get { return Source.pitch; }
			set { Source.pitch = value; }
		}

		public float Length
		{
			get { return Source.clip.length; }
		}

		public float DefaultVolume { get; private set; }

		private void Awake()
		{
			Source = GetComponent<AudioSource>();
			DefaultVolume = Source.volume;
			AudioManager = CompositionRoot.GetAudioManager();
		}

		protected virtual void OnEnable()
		{
			AudioManager.RegisterSound(this);
			SetChannelVolume();
		}

		protected virtual void OnDisable()
		{
			AudioManager.UnregisterSound(this);
		}

		public virtual void SetChannelVolume()
		{
			Volume = DefaultVolume;
		}

		public void Play()
		{
			Source.Play();
		}

		public void Stop()
		{
			Source.Stop();
		}

		public void Pause()
		{
			Source.Pause();
		}

		public void Resume()
		{
			Source.UnPause();
		}

		public void PlayDelayed(float delay)
		{
			Source.PlayDelayed(delay);
		}

		/// <summary>
		/// Resolves once the sound has stopped, and the object is deactivated then (a pooled sound is
		/// free again).
		/// </summary>
		public IPromise PlayAndDisable()
		{
			var deferred = new Deferred();
			Source.Play();
			StartCoroutine(DisableWhenStopped(deferred));
			return deferred.Promise();
		}

		private IEnumerator DisableWhenStopped(Deferred deferred)
		{
			while (Source.isPlaying)
			{
				yield return null;
			}
			gameObject.SetActive(false);
			deferred.Resolve();
		}

		public void SetParent(Transform parent)
		{
			transform.SetParent(parent, false);
		}
	}
}
