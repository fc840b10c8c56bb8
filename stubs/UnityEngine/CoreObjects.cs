// Stand-in for the Unity engine (UnityEngine): a plain replacement so the game's scripts run here.
// Core objects: Object (Unity's null semantics for destroyed objects), Component, Behaviour, MonoBehaviour,
// GameObject. The frame loop that calls Awake/OnEnable/Start/Update... is in CoreLoop.cs (Frames, Engine);
// copying and blank prefabs are in CorePrefabs.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of every engine object. A destroyed object compares equal to null, as in Unity.</summary>
	public class Object
	{
		internal static int _nextId;
		internal int _instanceId = ++_nextId;
		internal bool _destroyed;
		string _name = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName()
		{
			return _name;
		}

		internal virtual void SetName(string value)
		{
			_name = value ?? "";
		}

		public int GetInstanceID()
		{
			return _instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			var rhs = other as Object;
			if (rhs == null && other != null && !(other is Object))
				return false;
			return Same(this, rhs);
		}

		public override int GetHashCode()
		{
			return _instanceId;
		}

		static bool Same(Object a, Object b)
		{
			var aNull = (object)a == null || a._destroyed;
			var bNull = (object)b == null || b._destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y)
		{
			return Same(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !Same(x, y);
		}

		public static implicit operator bool(Object exists)
		{
			return !Same(exists, null);
		}

		internal Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy._instanceId = ++_nextId;
			copy._destroyed = false;
			return copy;
		}

		/// <summary>Destroys the object at the end of the current (or next) frame.</summary>
		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj, 0f);
		}

		/// <summary>Destroys the object at the end of the frame in which <paramref name="t"/> seconds (scaled) have passed.</summary>
		public static void Destroy(Object obj, float t)
		{
			Engine.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj);
		}

		/// <summary>
		/// The allowDestroyingAssets flag is ignored here, so any object is destroyed at once;
		/// Unity refuses to destroy an asset through DestroyImmediate unless this flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component)
				go = ((Component)target)._gameObject;
			if ((object)go == null)
				return;
			// The root of the target's hierarchy is marked even when target is a child; Unity
			// applies DontDestroyOnLoad only to root GameObjects and warns when it is given a
			// child.
			go._transform.root._gameObject._keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Prefabs.Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Prefabs.Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Prefabs.Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Prefabs.Clone(original, true, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = Engine.FindActive(typeof(T));
			var result = new T[found.Count];
			for (var i = 0; i < result.Length; i++)
				result[i] = (T)found[i];
			return result;
		}

		public static Object FindObjectOfType(Type type)
		{
			var found = Engine.FindActive(type);
			return found.Count > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.FindActive(type).ToArray();
		}
	}

	/// <summary>A part of a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject _gameObject;

		public GameObject gameObject
		{
			get { return _gameObject; }
		}

		public Transform transform
		{
			get { return (object)_gameObject == null ? null : _gameObject._transform; }
		}

		public string tag
		{
			get { return _gameObject.tag; }
			set { _gameObject.tag = value; }
		}

		internal override string GetName()
		{
			return (object)_gameObject == null ? base.GetName() : _gameObject.name;
		}

		internal override void SetName(string value)
		{
			if ((object)_gameObject == null)
				base.SetName(value);
			else
				_gameObject.name = value;
		}

		// Unity 4 shortcut properties: GetComponent of that type.
		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return GetComponent<ParticleSystem>(); }
		}

		public T GetComponent<T>()
		{
			return _gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return _gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return _gameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return _gameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return _gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return _gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return _gameObject.GetComponentInParent<T>();
		}
	}

	/// <summary>A component that can be enabled and disabled; toggling a script runs OnEnable/OnDisable.</summary>
	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				Engine.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return _enabled && (object)_gameObject != null && _gameObject.activeInHierarchy; }
		}
	}

	/// <summary>Base of the game's scripts. Its messages (Awake, Start, Update...) are found by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal readonly ScriptInfo _info;
		internal bool _awoken;
		internal bool _onEnableCalled;
		internal bool _started;
		internal bool _pendingStart;
		internal List<Coroutine> _coroutines;

		public MonoBehaviour()
		{
			_info = ScriptInfo.Get(GetType());
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if ((object)_gameObject == null || !_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			if (_coroutines == null)
				_coroutines = new List<Coroutine>();
			else
				_coroutines.RemoveAll(c => c._finished);
			var coroutine = new Coroutine(this, routine);
			_coroutines.Add(coroutine);
			Engine.Coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			if (_coroutines == null)
				return;
			foreach (var c in _coroutines)
				if (ReferenceEquals(c._routine, routine))
					c._finished = true;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if ((object)routine != null && ReferenceEquals(routine._owner, this))
				routine._finished = true;
		}

		public void StopAllCoroutines()
		{
			if (_coroutines == null)
				return;
			foreach (var c in _coroutines)
				c._finished = true;
			_coroutines.Clear();
		}
	}

	/// <summary>An object of the scene: a Transform, components and an active state.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal Transform _transform;
		internal bool _activeSelf = true;
		internal bool _isPrefab;     // meaningful on a root: the hierarchy is a prefab asset, not in the scene
		internal bool _keepOnLoad;   // DontDestroyOnLoad (on a root)
		internal bool _blank;        // a blank prefab, its instances and their placeholders (see CorePrefabs.cs)
		internal int _blankDepth;
		int _layer;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var type in components)
				AddComponent(type);
		}

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			_isPrefab = prefab;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			Engine.GameObjects.Add(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer
		{
			get { return _layer; }
			// Any int is stored here; Unity logs an error for a layer outside 0 to 31.
			set { _layer = value; }
		}

		public string tag
		{
			get { return _tag; }
			// Any string is accepted here; Unity throws for a tag that is not defined in its tag
			// list.
			set { _tag = value; }
		}

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		/// <summary>Active itself and all its parents, and in the scene (false for a prefab asset).</summary>
		public bool activeInHierarchy
		{
			get
			{
				var go = this;
				while (true)
				{
					if (!go._activeSelf || go._destroyed)
						return false;
					var parent = go._transform._parent;
					if ((object)parent == null)
						return !go._isPrefab;
					go = parent._gameObject;
				}
			}
		}

		/// <summary>Active itself and all its parents, whether in the scene or in a prefab.</summary>
		internal bool ActiveInTree
		{
			get
			{
				for (var t = _transform; (object)t != null; t = t._parent)
					if (!t._gameObject._activeSelf)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value || _destroyed)
				return;
			var was = activeInHierarchy;
			_activeSelf = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(_transform is RectTransform))
					ReplaceTransform(new RectTransform());
				return componentType.IsInstanceOfType(_transform) ? _transform : null;
			}
			var component = (Component)Activator.CreateInstance(componentType, true);
			Attach(component);
			if (_blank)
				Prefabs.FillBlankFields(component);
			Engine.ComponentAdded(component);
			return component;
		}

		internal void Attach(Component component)
		{
			component._gameObject = this;
			_components.Add(component);
			var behaviour = component as MonoBehaviour;
			if ((object)behaviour != null)
				Engine.Behaviours.Add(behaviour);
			var col = component as Collider;
			if ((object)col != null)
				Physics.Colliders.Add(col);
		}

		internal void ReplaceTransform(Transform replacement)
		{
			var old = _transform;
			replacement._gameObject = this;
			replacement._parent = old._parent;
			replacement._children = old._children;
			replacement._localPosition = old._localPosition;
			replacement._localRotation = old._localRotation;
			replacement._localScale = old._localScale;
			if ((object)old._parent != null)
			{
				var siblings = old._parent._children;
				siblings[Engine.IndexOfRef(siblings, old)] = replacement;
			}
			foreach (var child in replacement._children)
				child._parent = replacement;
			_components[0] = replacement;
			_transform = replacement;
			old._children = new List<Transform>();
			old._parent = null;
			old._destroyed = true;
		}

		internal Component FindComponent(Type type)
		{
			foreach (var c in _components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			var c = GetComponent(typeof(T));
			return (object)c == null ? default(T) : (T)(object)c;
		}

		/// <summary>The first component of the type, or null.</summary>
		public Component GetComponent(Type type)
		{
			return FindComponent(type);
		}

		public T[] GetComponents<T>()
		{
			var result = new List<T>();
			foreach (var c in _components)
				if (c is T)
					result.Add((T)(object)c);
			return result.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			var result = new List<Component>();
			foreach (var c in _components)
				if (type.IsInstanceOfType(c))
					result.Add(c);
			return result.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			var c = GetComponentInChildren(typeof(T));
			return (object)c == null ? default(T) : (T)(object)c;
		}

		/// <summary>Depth first over this object and its active children.</summary>
		public Component GetComponentInChildren(Type type)
		{
			return ActiveInTree ? FindInChildren(_transform, type) : null;
		}

		static Component FindInChildren(Transform t, Type type)
		{
			var found = t._gameObject.FindComponent(type);
			if ((object)found != null)
				return found;
			foreach (var child in t._children)
			{
				if (!child._gameObject._activeSelf)
					continue;
				found = FindInChildren(child, type);
				if ((object)found != null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var result = new List<T>();
			if (includeInactive || ActiveInTree)
				CollectInChildren(_transform, includeInactive, result);
			return result.ToArray();
		}

		static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> result)
		{
			foreach (var c in t._gameObject._components)
				if (c is T)
					result.Add((T)(object)c);
			foreach (var child in t._children)
				if (includeInactive || child._gameObject._activeSelf)
					CollectInChildren(child, includeInactive, result);
		}

		public T GetComponentInParent<T>()
		{
			var c = GetComponentInParent(typeof(T));
			return (object)c == null ? default(T) : (T)(object)c;
		}

		/// <summary>This object and its parents, each looked at only while it is active in the hierarchy.</summary>
		public Component GetComponentInParent(Type type)
		{
			Component found = null;
			for (var t = _transform; (object)t != null && (object)found == null; t = t._parent)
				if (t._gameObject.ActiveInTree)
					found = t._gameObject.FindComponent(type);
			return found;
		}
	}
}
