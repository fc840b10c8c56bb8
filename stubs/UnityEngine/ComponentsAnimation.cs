// Stand-in for the Unity engine (UnityEngine): legacy Animation and Animator that keep which clip plays and animate nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public class AnimationClip : Object
	{
		// Stand-in: settable, so that a test can give a blank clip a length. 0 means unknown.
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		readonly Animation owner;
		bool enabledValue;
		float speedValue = 1f;
		// The play time at startedAt (scaled time); the time runs on from there while enabled.
		float offset;
		float startedAt;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			weight = 1f;
		}

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; }

		public float length
		{
			get { return (object)clip != null ? clip.length : 0f; }
		}

		public float speed
		{
			get { return speedValue; }
			set
			{
				Rebase();
				speedValue = value;
			}
		}

		public float time
		{
			get
			{
				owner.Refresh();
				return RawTime;
			}
			set
			{
				offset = value;
				startedAt = Time.time;
			}
		}

		public bool enabled
		{
			get
			{
				owner.Refresh();
				return enabledValue;
			}
			set
			{
				if (value && !enabledValue)
				{
					startedAt = Time.time;
				}
				else if (!value && enabledValue)
				{
					offset = RawTime;
				}
				enabledValue = value;
			}
		}

		internal bool IsEnabled
		{
			get { return enabledValue; }
		}

		internal float RawTime
		{
			get { return enabledValue ? offset + (Time.time - startedAt) * speedValue : offset; }
		}

		// When a clip that plays once reaches its end; a clip of unknown length never ends.
		internal bool EndsAt(out float endTime)
		{
			endTime = 0f;
			var mode = wrapMode;
			if (mode == WrapMode.Default && (object)clip != null)
			{
				mode = clip.wrapMode;
			}
			if (mode == WrapMode.Default)
			{
				mode = owner.wrapMode;
			}
			if (mode != WrapMode.Default && mode != WrapMode.Once)
			{
				return false;
			}
			if (length <= 0f || speedValue <= 0f)
			{
				return false;
			}
			endTime = startedAt + (length - offset) / speedValue;
			return true;
		}

		internal void Start(float at)
		{
			offset = 0f;
			startedAt = at;
			enabledValue = true;
			weight = 1f;
		}

		internal void Stop()
		{
			enabledValue = false;
			offset = 0f;
		}

		void Rebase()
		{
			if (enabledValue)
			{
				offset = RawTime;
				startedAt = Time.time;
			}
		}
	}

	public class Animation : Behaviour
	{
		// The clips and their names, which a copy (Instantiate) takes over; the states, made from
		// them, and the playback are the copy's own, as in Unity.
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();
		readonly List<AnimationState> stateList = new List<AnimationState>();
		readonly List<AnimationState> queued = new List<AnimationState>();
		[NonSerialized] string current;

		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }

		// Stand-in: the name of the clip last started by Play, CrossFade or a queued cross-fade
		// (null after Stop()). The stand-in switches clips at once, without a blend.
		public string CurrentClipName
		{
			get
			{
				Refresh();
				return current;
			}
		}

		public bool isPlaying
		{
			get
			{
				Refresh();
				foreach (var state in states)
				{
					if (state.IsEnabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if ((object)clip == null)
			{
				return;
			}
			var state = Find(newName);
			if (state != null)
			{
				state.clip = clip;
				clips[stateList.IndexOf(state)] = clip;
				return;
			}
			clips.Add(clip);
			clipNames.Add(newName);
			stateList.Add(new AnimationState(this, clip, newName));
		}

		public AnimationClip GetClip(string name)
		{
			var state = Find(name);
			return state != null ? state.clip : null;
		}

		public bool IsPlaying(string name)
		{
			Refresh();
			var state = Find(name);
			return state != null && state.IsEnabled;
		}

		public bool Play()
		{
			if ((object)clip == null)
			{
				return false;
			}
			if (Find(clip.name) == null)
			{
				AddClip(clip, clip.name);
			}
			return Play(clip.name);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			Refresh();
			var state = Find(animation);
			if (state == null)
			{
				return false;
			}
			StopOthers(state, mode);
			if (!state.IsEnabled)
			{
				state.Start(Time.time);
			}
			state.weight = 1f;
			current = animation;
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			CrossFade(animation, fadeLength, PlayMode.StopSameLayer);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
		{
			Refresh();
			var state = Find(animation);
			if (state == null)
			{
				return null;
			}
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				Play(animation, PlayMode.StopSameLayer);
			}
			else
			{
				queued.Add(state);
			}
			return state;
		}

		public void Stop()
		{
			foreach (var state in states)
			{
				state.Stop();
			}
			queued.Clear();
			current = null;
		}

		public void Stop(string name)
		{
			var state = Find(name);
			if (state == null)
			{
				return;
			}
			state.Stop();
			queued.Remove(state);
			if (current == name)
			{
				current = null;
			}
		}

		// Ends the clips that have played once to their end and starts the queued ones after them.
		internal void Refresh()
		{
			while (true)
			{
				var now = Time.time;
				var anyPlaying = false;
				var lastEnd = float.MinValue;
				foreach (var state in states)
				{
					if (!state.IsEnabled)
					{
						continue;
					}
					float endTime;
					if (state.EndsAt(out endTime) && now >= endTime)
					{
						state.Stop();
						if (endTime > lastEnd)
						{
							lastEnd = endTime;
						}
					}
					else
					{
						anyPlaying = true;
					}
				}
				if (anyPlaying || queued.Count == 0)
				{
					return;
				}
				var next = queued[0];
				queued.RemoveAt(0);
				next.Start(lastEnd > float.MinValue ? lastEnd : now);
				current = next.name;
			}
		}

		void StopOthers(AnimationState state, PlayMode mode)
		{
			foreach (var other in states)
			{
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer))
				{
					other.Stop();
				}
			}
			queued.RemoveAll(q => q != state && (mode == PlayMode.StopAll || q.layer == state.layer));
		}

		List<AnimationState> states
		{
			get
			{
				for (int i = stateList.Count; i < clips.Count; i++)
				{
					stateList.Add(new AnimationState(this, clips[i], clipNames[i]));
				}
				return stateList;
			}
		}

		AnimationState Find(string name)
		{
			foreach (var state in states)
			{
				if (state.name == name)
				{
					return state;
				}
			}
			return null;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;

		internal AnimatorStateInfo(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }

		public bool IsName(string name)
		{
			return this.name == name;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		[NonSerialized] string current;

		// Stand-in: the state last started by Play or CrossFade. The switch happens at once.
		public string CurrentStateName
		{
			get { return current; }
		}

		// Stand-in: the length of a state's motion, which a controller asset would hold (0 if not given).
		public void SetStateLength(string stateName, float length)
		{
			stateLengths[stateName] = length;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			current = stateName;
		}

		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			current = stateName;
		}

		// Stand-in: Play and CrossFade switch at once, so there is nothing to evaluate.
		public void Update(float deltaTime)
		{
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length = 0f;
			if (current != null)
			{
				stateLengths.TryGetValue(current, out length);
			}
			return new AnimatorStateInfo(current, length);
		}
	}
}
