// Stand-in for the Unity engine (UnityEngine): a plain replacement so the game's scripts run here.
// The frame loop. Frames (stand-in only) runs frames; Engine holds the scene's objects and calls the
// scripts' messages, found by name whatever their access, as Unity does.
//
// One frame of Frames.Run:
//   1. Time advances (frameCount, time, deltaTime, unscaled...).
//   2. Start, once, for every enabled script on an active object that has not started yet
//      (scripts added during this phase start too).
//   3. Update on every started, enabled script on an active object.
//   4. Coroutines resume: after `yield return null` on the next frame, after WaitForSeconds once the
//      scaled time has passed, after a yielded Coroutine as soon as that one finishes; a yielded
//      IEnumerator runs nested at once. A coroutine stops when its object is deactivated or destroyed.
//   5. LateUpdate, like Update.
//   6. Destruction of what Object.Destroy queued (and whose delay has run out): OnDisable, then
//      OnDestroy for the object's scripts and its children's; the objects then compare equal to null.
//   7. A level load asked for during the frame.
//   8. Input rolls over (GetKeyDown / GetKeyUp look at the previous frame's state).
// Awake (and OnEnable, when enabled) run when a script is added to an active object, or when its object
// becomes active; OnDisable when it is disabled or its object deactivated.
// An exception thrown by a script's message is not caught and logged as Unity would: it is rethrown out
// of Frames.Run (or of the call that caused it: AddComponent, SetActive...) so that tests see it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Stand-in only: runs the engine's frames.</summary>
	public static class Frames
	{
		/// <summary>Runs <paramref name="count"/> frames of <paramref name="deltaTime"/> seconds each.</summary>
		public static void Run(int count = 1, float deltaTime = 1f / 60f)
		{
			for (var i = 0; i < count; i++)
				Engine.RunFrame(deltaTime);
		}

		/// <summary>Runs as many frames of <paramref name="deltaTime"/> as it takes to cover <paramref name="seconds"/>.</summary>
		public static void RunSeconds(float seconds, float deltaTime = 1f / 30f)
		{
			var count = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
			Run(count, deltaTime);
		}

		/// <summary>
		/// Destroys every object at once (DontDestroyOnLoad ones too, calling OnDisable/OnDestroy) and resets
		/// Time, Input, Resources' registered assets, PlayerPrefs, the loaded level, Screen, quality level and layer names.
		/// </summary>
		public static void Reset()
		{
			Engine.Reset();
		}
	}

	/// <summary>The messages a script class defines, looked up once per class.</summary>
	internal sealed class ScriptInfo
	{
		static readonly Dictionary<Type, ScriptInfo> Cache = new Dictionary<Type, ScriptInfo>();

		internal MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, OnDestroy, OnLevelWasLoaded;

		internal static ScriptInfo Get(Type type)
		{
			ScriptInfo info;
			if (!Cache.TryGetValue(type, out info))
			{
				info = new ScriptInfo
				{
					Awake = Find(type, "Awake"),
					OnEnable = Find(type, "OnEnable"),
					OnDisable = Find(type, "OnDisable"),
					Start = Find(type, "Start"),
					Update = Find(type, "Update"),
					LateUpdate = Find(type, "LateUpdate"),
					OnDestroy = Find(type, "OnDestroy"),
					OnLevelWasLoaded = Find(type, "OnLevelWasLoaded", typeof(int)),
				};
				Cache[type] = info;
			}
			return info;
		}

		/// <summary>The most derived instance method of that name and those parameters, whatever its access.</summary>
		static MethodInfo Find(Type type, string name, params Type[] parameters)
		{
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(flags))
					if (m.Name == name && !m.IsGenericMethodDefinition && Same(m.GetParameters(), parameters))
						return m;
			}
			return null;
		}

		static bool Same(ParameterInfo[] declared, Type[] wanted)
		{
			if (declared.Length != wanted.Length)
				return false;
			for (var i = 0; i < wanted.Length; i++)
				if (declared[i].ParameterType != wanted[i])
					return false;
			return true;
		}
	}

	/// <summary>The scene's objects and the calls of the scripts' messages.</summary>
	internal static class Engine
	{
		internal struct QueuedDestroy
		{
			internal Object Target;
			internal double Due;
		}

		internal static readonly List<GameObject> GameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<MonoBehaviour> PendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<QueuedDestroy> Destroys = new List<QueuedDestroy>();
		internal static bool InFrame;
		internal static string PendingLevel;

		/// <summary>Stand-in hook for other parts of the stand-in that keep static state: called by Frames.Reset.</summary>
		internal static event Action Resetting;

		internal static int IndexOfRef<T>(List<T> list, T item) where T : class
		{
			for (var i = 0; i < list.Count; i++)
				if (ReferenceEquals(list[i], item))
					return i;
			return -1;
		}

		static object Call(MonoBehaviour behaviour, MethodInfo method, params object[] arguments)
		{
			return method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments.Length == 0 ? null : arguments, null);
		}

		/// <summary>After a level load: OnLevelWasLoaded(level) to the scripts of the objects that stayed.</summary>
		internal static void LevelWasLoaded(int level)
		{
			foreach (var behaviour in Behaviours.ToArray())
				if (behaviour._info.OnLevelWasLoaded != null && behaviour._awoken && !behaviour._destroyed && behaviour.isActiveAndEnabled)
					Call(behaviour, behaviour._info.OnLevelWasLoaded, level);
		}

		// ---- lifecycle ----

		internal static void ComponentAdded(Component component)
		{
			var behaviour = component as MonoBehaviour;
			if ((object)behaviour != null && component._gameObject.activeInHierarchy)
				Wake(behaviour);
		}

		static void Wake(MonoBehaviour behaviour)
		{
			if (!behaviour._awoken)
			{
				behaviour._awoken = true;
				if (behaviour._info.Awake != null)
					Call(behaviour, behaviour._info.Awake);
			}
			if (behaviour._enabled && !behaviour._onEnableCalled && !behaviour._destroyed && behaviour._gameObject.activeInHierarchy)
				Enable(behaviour);
		}

		static void Enable(MonoBehaviour behaviour)
		{
			behaviour._onEnableCalled = true;
			if (!behaviour._started && !behaviour._pendingStart)
			{
				behaviour._pendingStart = true;
				PendingStart.Add(behaviour);
			}
			if (behaviour._info.OnEnable != null)
				Call(behaviour, behaviour._info.OnEnable);
		}

		static void Disable(MonoBehaviour behaviour)
		{
			behaviour._onEnableCalled = false;
			if (behaviour._info.OnDisable != null)
				Call(behaviour, behaviour._info.OnDisable);
		}

		internal static void EnabledChanged(Behaviour component)
		{
			var behaviour = component as MonoBehaviour;
			if ((object)behaviour == null || behaviour._destroyed || (object)behaviour._gameObject == null)
				return;
			if (behaviour._enabled)
			{
				if (behaviour._awoken && !behaviour._onEnableCalled && behaviour._gameObject.activeInHierarchy)
					Enable(behaviour);
			}
			else if (behaviour._onEnableCalled)
				Disable(behaviour);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			var now = go.activeInHierarchy;
			if (now == wasActive)
				return;
			if (now)
				ActivateTree(go);
			else
				DeactivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (var c in go._components.ToArray())
			{
				var behaviour = c as MonoBehaviour;
				if ((object)behaviour != null && !behaviour._destroyed && ReferenceEquals(behaviour._gameObject, go) && go.activeInHierarchy)
					Wake(behaviour);
			}
			foreach (var child in go._transform._children.ToArray())
				if (child._gameObject._activeSelf && ReferenceEquals(child._parent, go._transform))
					ActivateTree(child._gameObject);
		}

		static void DeactivateTree(GameObject go)
		{
			foreach (var c in go._components.ToArray())
			{
				var behaviour = c as MonoBehaviour;
				if ((object)behaviour == null || behaviour._destroyed)
					continue;
				behaviour.StopAllCoroutines();
				if (behaviour._onEnableCalled)
					Disable(behaviour);
			}
			foreach (var child in go._transform._children.ToArray())
				if (child._gameObject._activeSelf)
					DeactivateTree(child._gameObject);
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object target, float delay)
		{
			if ((object)target == null || target._destroyed)
				return;
			Destroys.Add(new QueuedDestroy { Target = target, Due = delay > 0f ? Time._time + delay : double.MinValue });
		}

		internal static void DestroyNow(Object target)
		{
			if ((object)target == null || target._destroyed)
				return;
			var go = target as GameObject;
			if ((object)go != null)
			{
				DestroyGameObject(go);
				return;
			}
			if (target is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + target.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
				return;
			}
			var component = target as Component;
			if ((object)component != null)
			{
				DestroyComponent(component);
				return;
			}
			target._destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.activeInHierarchy)
				DeactivateTree(go);
			CallOnDestroy(go);
			if (go._destroyed)
				return;
			var parent = go._transform._parent;
			if ((object)parent != null)
			{
				var index = IndexOfRef(parent._children, go._transform);
				if (index >= 0)
					parent._children.RemoveAt(index);
				go._transform._parent = null;
			}
			MarkDestroyed(go);
		}

		static void CallOnDestroy(GameObject go)
		{
			foreach (var c in go._components.ToArray())
			{
				var behaviour = c as MonoBehaviour;
				if ((object)behaviour == null || behaviour._destroyed)
					continue;
				behaviour.StopAllCoroutines();
				if (behaviour._awoken && behaviour._info.OnDestroy != null)
				{
					behaviour._awoken = false;
					Call(behaviour, behaviour._info.OnDestroy);
				}
			}
			foreach (var child in go._transform._children.ToArray())
				CallOnDestroy(child._gameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go._destroyed = true;
			foreach (var c in go._components)
				c._destroyed = true;
			foreach (var child in go._transform._children)
				MarkDestroyed(child._gameObject);
		}

		static void DestroyComponent(Component component)
		{
			var behaviour = component as MonoBehaviour;
			if ((object)behaviour != null)
			{
				behaviour.StopAllCoroutines();
				if (behaviour._onEnableCalled)
					Disable(behaviour);
				if (behaviour._awoken && behaviour._info.OnDestroy != null)
				{
					behaviour._awoken = false;
					Call(behaviour, behaviour._info.OnDestroy);
				}
			}
			var go = component._gameObject;
			if ((object)go != null)
			{
				var index = IndexOfRef(go._components, component);
				if (index >= 0)
					go._components.RemoveAt(index);
			}
			component._destroyed = true;
		}

		static void RunDestroys()
		{
			var now = Time._time + 1e-6;
			while (true)
			{
				var due = new List<Object>();
				Destroys.RemoveAll(d =>
				{
					if (d.Due > now)
						return false;
					due.Add(d.Target);
					return true;
				});
				if (due.Count == 0)
					return;
				foreach (var target in due)
					DestroyNow(target);
			}
		}

		// ---- finding ----

		/// <summary>Active scene objects of the type: GameObjects, or components on active GameObjects.</summary>
		internal static List<Object> FindActive(Type type)
		{
			var result = new List<Object>();
			var wantsGameObject = type.IsAssignableFrom(typeof(GameObject));
			var wantsComponents = typeof(Component).IsAssignableFrom(type) || type == typeof(Object) || type.IsInterface;
			foreach (var go in GameObjects.ToArray())
			{
				if (go._destroyed || !go.activeInHierarchy)
					continue;
				if (wantsGameObject)
					result.Add(go);
				if (wantsComponents)
					foreach (var c in go._components)
						if (type.IsInstanceOfType(c))
							result.Add(c);
			}
			return result;
		}

		// ---- the frame ----

		internal static void RunFrame(float deltaTime)
		{
			InFrame = true;
			try
			{
				Time.Advance(deltaTime);
				GameObjects.RemoveAll(go => go._destroyed);
				Behaviours.RemoveAll(b => b._destroyed);
				Physics.Colliders.RemoveAll(c => c._destroyed);
				RunStarts();
				RunUpdates(false);
				RunCoroutines();
				RunUpdates(true);
				RunDestroys();
				if (PendingLevel != null)
				{
					var level = PendingLevel;
					PendingLevel = null;
					Application.DoLoadLevel(level);
				}
			}
			finally
			{
				InFrame = false;
				Input.EndFrame();
			}
		}

		static void RunStarts()
		{
			var done = 0;
			try
			{
				while (done < PendingStart.Count)
				{
					var behaviour = PendingStart[done++];
					behaviour._pendingStart = false;
					if (behaviour._destroyed || behaviour._started || !behaviour._onEnableCalled)
						continue;
					behaviour._started = true;
					if (behaviour._info.Start != null)
					{
						var routine = Call(behaviour, behaviour._info.Start) as IEnumerator;
						if (routine != null)
							behaviour.StartCoroutine(routine);
					}
				}
			}
			finally
			{
				PendingStart.RemoveRange(0, done);
			}
		}

		static void RunUpdates(bool late)
		{
			var count = Behaviours.Count;
			for (var i = 0; i < count; i++)
			{
				var behaviour = Behaviours[i];
				var method = late ? behaviour._info.LateUpdate : behaviour._info.Update;
				if (method != null && behaviour._started && behaviour._onEnableCalled && !behaviour._destroyed)
					Call(behaviour, method);
			}
		}

		static void RunCoroutines()
		{
			Coroutines.RemoveAll(c => c._finished);
			var count = Coroutines.Count;
			for (var i = 0; i < count; i++)
			{
				var coroutine = Coroutines[i];
				if (!coroutine._finished && coroutine.Ready)
					coroutine.Step();
			}
		}

		internal static void Reset()
		{
			InFrame = false;
			PendingLevel = null;
			Destroys.Clear();
			PendingStart.Clear();
			Exception first = null;
			for (var round = 0; round < 5 && GameObjects.Count > 0; round++)
			{
				foreach (var go in GameObjects.ToArray())
				{
					if (go._destroyed || (object)go._transform._parent != null)
						continue;
					try
					{
						DestroyNow(go);
					}
					catch (Exception e)
					{
						if (first == null)
							first = e;
						MarkDestroyed(go);
					}
				}
				GameObjects.RemoveAll(go => go._destroyed);
			}
			GameObjects.Clear();
			Behaviours.Clear();
			PendingStart.Clear();
			Coroutines.Clear();
			Destroys.Clear();
			Physics.Colliders.Clear();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.DeleteAll();
			Application.Reset();
			Screen.Reset();
			QualitySettings.Reset();
			Gizmos.Reset();
			LayerMask.Reset();
			if (Resetting != null)
				Resetting();
			if (first != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(first).Throw();
		}
	}

	/// <summary>Game time, advanced by Frames.Run.</summary>
	public static class Time
	{
		internal static double _time;
		internal static double _unscaledTime;
		static float _deltaTime;
		static float _unscaledDeltaTime;
		static int _frameCount;
		static float _timeScale = 1f;

		public static float time
		{
			get { return (float)_time; }
		}

		public static float deltaTime
		{
			get { return _deltaTime; }
		}

		public static float unscaledTime
		{
			get { return (float)_unscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return _unscaledDeltaTime; }
		}

		/// <summary>The frames' unscaled time (no wall clock here).</summary>
		public static float realtimeSinceStartup
		{
			get { return (float)_unscaledTime; }
		}

		public static int frameCount
		{
			get { return _frameCount; }
		}

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value; }
		}

		internal static void Advance(float deltaTime)
		{
			_frameCount++;
			_unscaledDeltaTime = deltaTime;
			_unscaledTime += deltaTime;
			_deltaTime = deltaTime * _timeScale;
			_time += _deltaTime;
		}

		internal static void Reset()
		{
			_time = 0;
			_unscaledTime = 0;
			_deltaTime = 0f;
			_unscaledDeltaTime = 0f;
			_frameCount = 0;
			_timeScale = 1f;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;

		public WaitForSeconds(float seconds)
		{
			_seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}

		public bool allowSceneActivation { get; set; }
	}

	/// <summary>A running coroutine of a MonoBehaviour.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _routine;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal bool _finished;
		int _readyFrame;
		double _readyTime;
		Coroutine _waitFor;
		List<Coroutine> _waiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			_owner = owner;
			_routine = routine;
			_stack.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				return Time.frameCount >= _readyFrame && Time._time + 1e-6 >= _readyTime
					&& ((object)_waitFor == null || _waitFor._finished);
			}
		}

		/// <summary>Runs the routine up to its next yield.</summary>
		internal void Step()
		{
			try
			{
				while (true)
				{
					var top = _stack.Peek();
					if (!top.MoveNext())
					{
						_stack.Pop();
						if (_stack.Count == 0)
						{
							_finished = true;
							ResumeWaiters();
							return;
						}
						continue;
					}
					if (_finished)
						return;
					var yielded = top.Current;
					_readyFrame = Time.frameCount + 1;
					_readyTime = double.MinValue;
					_waitFor = null;
					var nested = yielded as IEnumerator;
					if (nested != null)
					{
						_stack.Push(nested);
						continue;
					}
					var wait = yielded as WaitForSeconds;
					if (wait != null)
						_readyTime = Time._time + wait._seconds;
					var other = yielded as Coroutine;
					if (other != null && !other._finished)
					{
						_waitFor = other;
						if (other._waiters == null)
							other._waiters = new List<Coroutine>();
						other._waiters.Add(this);
					}
					return;
				}
			}
			catch
			{
				_finished = true;
				throw;
			}
		}

		/// <summary>A coroutine that yielded this one goes on at once, in the same frame, as in Unity.</summary>
		void ResumeWaiters()
		{
			if (_waiters == null)
				return;
			var waiters = _waiters;
			_waiters = null;
			foreach (var waiter in waiters)
			{
				if (!waiter._finished && ReferenceEquals(waiter._waitFor, this))
				{
					waiter._waitFor = null;
					waiter._readyFrame = 0;
					waiter.Step();
				}
			}
		}
	}
}
