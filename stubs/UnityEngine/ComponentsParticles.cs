// Stand-in for the Unity engine (UnityEngine): a particle system (legacy 4.x/5.0 API) that keeps its state and draws nothing.
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// Playback state, which a copy (Instantiate) does not take over, as in Unity.
		[NonSerialized] bool playing;
		[NonSerialized] float playStartedAt;

		public bool enableEmission { get; set; } = true;
		public bool loop { get; set; } = true;
		// Stand-in: settable, so that a test can give a system a duration (Unity sets it in the editor).
		public float duration { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;

		// The particles given by Emit since the last Clear (the stand-in lets none of them die).
		[field: NonSerialized] public int particleCount { get; private set; }

		// A looping system plays until stopped; one that plays once stops after its delay,
		// duration and the lifetime of its last particles.
		public bool isPlaying
		{
			get { return playing && (loop || Time.time - playStartedAt < startDelay + duration + startLifetime); }
		}

		public float time
		{
			get
			{
				if (!isPlaying)
				{
					return 0f;
				}
				var elapsed = Time.time - playStartedAt - startDelay;
				if (elapsed <= 0f)
				{
					return 0f;
				}
				if (loop)
				{
					return duration > 0f ? elapsed % duration : 0f;
				}
				return elapsed < duration ? elapsed : duration;
			}
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (var system in Systems(withChildren))
			{
				if (!system.isPlaying)
				{
					system.playing = true;
					system.playStartedAt = Time.time;
				}
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (var system in Systems(withChildren))
			{
				system.playing = false;
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			foreach (var system in Systems(withChildren))
			{
				system.particleCount = 0;
			}
		}

		public void Emit(int count)
		{
			if (count > 0)
			{
				particleCount += count;
			}
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			if (!withChildren || (object)gameObject == null)
			{
				return new[] { this };
			}
			var systems = GetComponentsInChildren<ParticleSystem>();
			foreach (var system in systems)
			{
				if (system == this)
				{
					return systems;
				}
			}
			var all = new ParticleSystem[systems.Length + 1];
			all[0] = this;
			systems.CopyTo(all, 1);
			return all;
		}
	}
}
