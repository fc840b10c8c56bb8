// Stand-in for the Unity engine (UnityEngine): an audio source that keeps its playing state and plays nothing.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Stand-in: settable, so that a test can give a blank clip a length. 0 means unknown.
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float volumeValue = 1f;
		float pitchValue = 1f;
		// Playback state, which a copy (Instantiate) does not take over, as in Unity.
		[NonSerialized] bool playing;
		[NonSerialized] bool paused;
		// The play position at rebaseAt (unscaled time); playback starts no sooner than startAt.
		[NonSerialized] float position;
		[NonSerialized] float rebaseAt;
		[NonSerialized] float startAt;

		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		// Stand-in: the last clip given to PlayOneShot, and how many one-shots were played.
		[field: NonSerialized] public AudioClip LastOneShotClip { get; private set; }
		[field: NonSerialized] public int OneShotCount { get; private set; }

		public float volume
		{
			get { return volumeValue; }
			set { volumeValue = Mathf.Clamp01(value); }
		}

		public float pitch
		{
			get { return pitchValue; }
			set
			{
				Rebase();
				pitchValue = value;
			}
		}

		// A clip of unknown length (a blank clip, or none) plays until stopped; a looping one too.
		public bool isPlaying
		{
			get
			{
				if (!playing || paused)
				{
					return false;
				}
				var length = Length();
				return loop || length <= 0f || CurrentPosition() < length;
			}
		}

		public float time
		{
			get
			{
				if (!playing)
				{
					return position;
				}
				var t = CurrentPosition();
				var length = Length();
				if (length > 0f)
				{
					if (loop)
					{
						t %= length;
					}
					else if (t >= length)
					{
						return 0f;
					}
				}
				return t;
			}
			set
			{
				position = value;
				rebaseAt = Now();
			}
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			playing = true;
			paused = false;
			position = 0f;
			startAt = Now() + delay;
			rebaseAt = startAt;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
		}

		public void Pause()
		{
			if (playing && !paused)
			{
				position = CurrentPosition();
				paused = true;
			}
		}

		public void UnPause()
		{
			if (paused)
			{
				paused = false;
				rebaseAt = Now();
				startAt = rebaseAt;
			}
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			LastOneShotClip = clip;
			OneShotCount++;
		}

		float Length()
		{
			return (object)clip != null ? clip.length : 0f;
		}

		float CurrentPosition()
		{
			if (paused)
			{
				return position;
			}
			var now = Now();
			var from = rebaseAt > startAt ? rebaseAt : startAt;
			if (now <= from)
			{
				return position;
			}
			return position + (now - from) * Mathf.Abs(pitchValue);
		}

		void Rebase()
		{
			if (playing && !paused)
			{
				position = CurrentPosition();
				var now = Now();
				if (now > startAt)
				{
					rebaseAt = now;
				}
			}
		}

		static float Now()
		{
			return Time.unscaledTime;
		}
	}
}
