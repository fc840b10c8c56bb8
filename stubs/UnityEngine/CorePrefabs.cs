// Stand-in for the Unity engine (UnityEngine): a plain replacement so the game's scripts run here.
// Instantiate (copying a GameObject hierarchy with its components), blank prefabs, and Resources.
//
// Copying a component copies what Unity would serialise: for the engine's own component types
// (namespace UnityEngine*) every field, for the game's scripts their public fields; references to objects
// inside the copied hierarchy are remapped to the copy, arrays and lists are copied, [Serializable] plain
// objects are copied shallowly, delegates and other objects are left as the new component's constructor made them.
//
// Blank prefabs: Resources.Load of a path nothing was registered under gives a blank asset. A blank
// GameObject (the prefab, its instances and their placeholders) answers GetComponent/GetComponentInChildren/
// GetComponentInParent for a concrete component class it lacks with a new component of that class, and
// every component added to it gets its null public fields of engine component types (Component subclasses
// in namespace UnityEngine*), of the game's concrete scripts, or GameObject filled with placeholders before its Awake (and those of the engine's asset
// types, such as Material or Sprite, with blank assets): a new child GameObject
// named after the field, carrying such a component (with a RectTransform for RectTransform and UnityEngine.UI
// types); arrays of those types become empty arrays. Interfaces and abstract types are never created.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Prefabs
	{
		const int MaxBlankDepth = 3;
		const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, FieldInfo[]> CopiedFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> FillableFields = new Dictionary<Type, FieldInfo[]>();
		static readonly object Keep = new object();

		internal static bool IsCoreBase(Type type)
		{
			return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour);
		}

		static bool IsEngineType(Type type)
		{
			var ns = type.Namespace;
			return ns != null && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal));
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original._destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject;
			if ((object)go != null)
				return CloneGameObject(go, placed, position, rotation, null);
			var component = original as Component;
			if ((object)component != null)
			{
				var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
				CloneGameObject(component._gameObject, placed, position, rotation, map);
				return map[component];
			}
			var copy = original.CloneAsset();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneGameObject(GameObject original, bool placed, Vector3 position, Quaternion rotation, Dictionary<Object, Object> map)
		{
			if (map == null)
				map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var copy = CopyHierarchy(original, map, pairs);
			copy.name = original.name + "(Clone)";
			foreach (var pair in pairs)
				CopyFields(pair.Key, pair.Value, map);
			foreach (var pair in pairs)
				if (pair.Value._gameObject._blank)
					FillBlankFields(pair.Value);
			var t = copy._transform;
			if (placed)
			{
				t._localPosition = position;
				t._localRotation = rotation;
			}
			else
			{
				t._localPosition = original._transform.position;
				t._localRotation = original._transform.rotation;
			}
			copy._isPrefab = false;
			Engine.ActiveChanged(copy, false);
			return copy;
		}

		static GameObject CopyHierarchy(GameObject original, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var copy = new GameObject(original.name, true);
			copy._activeSelf = original._activeSelf;
			copy.layer = original.layer;
			copy.tag = original.tag;
			copy.isStatic = original.isStatic;
			copy._blank = original._blank;
			copy._blankDepth = original._blankDepth;
			map[original] = copy;
			var rect = original._transform as RectTransform;
			if ((object)rect != null)
			{
				var copyRect = new RectTransform();
				copy.ReplaceTransform(copyRect);
				copyRect.CopyRectFrom(rect);
			}
			var t = copy._transform;
			t._localPosition = original._transform._localPosition;
			t._localRotation = original._transform._localRotation;
			t._localScale = original._transform._localScale;
			map[original._transform] = t;
			foreach (var c in original._components)
			{
				if (c is Transform)
					continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (var child in original._transform._children)
			{
				var childCopy = CopyHierarchy(child._gameObject, map, pairs);
				childCopy._transform._parent = t;
				t._children.Add(childCopy._transform);
			}
			return copy;
		}

		static FieldInfo[] FieldsToCopy(Type type)
		{
			FieldInfo[] fields;
			if (CopiedFields.TryGetValue(type, out fields))
				return fields;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && !IsCoreBase(t); t = t.BaseType)
			{
				var engine = IsEngineType(t);
				foreach (var f in t.GetFields(InstanceFields))
				{
					if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (engine || f.IsPublic || HasAttributeNamed(f, "SerializeField"))
						list.Add(f);
				}
			}
			fields = list.ToArray();
			CopiedFields[type] = fields;
			return fields;
		}

		static bool HasAttributeNamed(FieldInfo field, string name)
		{
			foreach (var a in field.GetCustomAttributes(true))
				if (a.GetType().Name == name || a.GetType().Name == name + "Attribute")
					return true;
			return false;
		}

		static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
		{
			var sourceBehaviour = source as Behaviour;
			if ((object)sourceBehaviour != null)
				((Behaviour)target)._enabled = sourceBehaviour._enabled;
			foreach (var f in FieldsToCopy(source.GetType()))
			{
				var value = CopyValue(f.GetValue(source), map);
				if (!ReferenceEquals(value, Keep))
					f.SetValue(target, value);
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			var obj = value as Object;
			Object mapped;
			if ((object)obj != null && map.TryGetValue(obj, out mapped))
				return mapped;
			return value;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object)
				return Remap(value, map);
			var array = value as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (var i = 0; i < array.Length; i++)
					copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			var type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
					copy.Add(Remap(item, map));
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in (IDictionary)value)
					copy[entry.Key] = Remap(entry.Value, map);
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && !InEventsNamespace(type))
				return CloneMethod.Invoke(value, null);
			return Keep;
		}

		static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static bool InEventsNamespace(Type type)
		{
			for (var t = type; t != null; t = t.BaseType)
				if (t.Namespace == "UnityEngine.Events")
					return true;
			return false;
		}

		// ---- blank prefabs ----

		/// <summary>A blank prefab; its root has a RectTransform (a Transform too), so that asking it for one replaces nothing.</summary>
		internal static GameObject NewBlankPrefab(string name, Type[] components = null)
		{
			var go = new GameObject(name, true) { _blank = true };
			go.ReplaceTransform(new RectTransform());
			foreach (var type in components ?? Type.EmptyTypes)
				go.AddComponent(type);
			return go;
		}

		static FieldInfo[] FieldsToFill(Type type)
		{
			FieldInfo[] fields;
			if (FillableFields.TryGetValue(type, out fields))
				return fields;
			var list = new List<FieldInfo>();
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsInitOnly)
					continue;
				var ft = f.FieldType;
				if (ft.IsArray ? IsEngineObjectType(ft.GetElementType()) : CanPlaceholder(ft) || IsBlankAssetType(ft))
					list.Add(f);
			}
			fields = list.ToArray();
			FillableFields[type] = fields;
			return fields;
		}

		static bool IsEngineObjectType(Type type)
		{
			return type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && IsEngineType(type));
		}

		/// <summary>The engine's assets (materials, textures, sprites, clips): a prefab holds them filled in.</summary>
		static bool IsBlankAssetType(Type type)
		{
			return typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)
				&& type != typeof(Object) && IsEngineType(type) && !type.IsAbstract;
		}

		static bool CanPlaceholder(Type type)
		{
			return (IsEngineObjectType(type) || typeof(MonoBehaviour).IsAssignableFrom(type)) && !type.IsAbstract && !type.IsInterface && !IsCoreBase(type);
		}

		/// <summary>Fills the component's null public fields of engine component or GameObject types with placeholders.</summary>
		internal static void FillBlankFields(Component component)
		{
			var owner = component._gameObject;
			if (owner._blankDepth >= MaxBlankDepth)
				return;
			foreach (var f in FieldsToFill(component.GetType()))
			{
				if (f.GetValue(component) != null)
					continue;
				var ft = f.FieldType;
				if (ft.IsArray)
					f.SetValue(component, Array.CreateInstance(ft.GetElementType(), 0));
				else if (IsBlankAssetType(ft))
				{
					var asset = (Object)Activator.CreateInstance(ft, true);
					asset.name = f.Name;
					f.SetValue(component, asset);
				}
				else
					f.SetValue(component, MakePlaceholder(owner, f.Name, ft));
			}
		}

		static object MakePlaceholder(GameObject owner, string name, Type type)
		{
			var rect = type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI";
			var child = new GameObject(name, true) { _blank = true, _blankDepth = owner._blankDepth + 1 };
			if (rect)
				child.ReplaceTransform(new RectTransform());
			child._transform.SetParent(owner._transform, false);
			if (type == typeof(GameObject))
				return child;
			if (typeof(Transform).IsAssignableFrom(type))
				return child._transform;
			return child.AddComponent(type);
		}
	}

	/// <summary>Assets by path: those a test or the host registered with Add, else blank ones.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> Blanks = new Dictionary<string, Object>();

		/// <summary>
		/// Stand-in only: puts an asset under a path, as Unity's Resources folder would hold it. A GameObject
		/// becomes a prefab asset: its hierarchy leaves the scene (its scripts get OnDisable and no more frames).
		/// </summary>
		public static void Add(string path, Object asset)
		{
			Registered[path] = asset;
			var go = asset as GameObject;
			if ((object)go != null && (object)go._transform._parent == null && !go._isPrefab)
			{
				var was = go.activeInHierarchy;
				go._isPrefab = true;
				Engine.ActiveChanged(go, was);
			}
		}

		static readonly Dictionary<string, string[]> Manifests = new Dictionary<string, string[]>();

		/// <summary>
		/// What the game's prefab under this path holds: the game ships each Resources folder's prefabs as the
		/// embedded manifest Resources/&lt;folder&gt;.txt, one line a prefab: "&lt;name&gt;: &lt;component type&gt; ...".
		/// </summary>
		static Type[] Manifest(string path)
		{
			if (Manifests.Count == 0)
			{
				var assembly = typeof(Resources).Assembly;
				foreach (var resource in assembly.GetManifestResourceNames())
				{
					if (!resource.EndsWith(".txt"))
						continue;
					var folder = resource.Substring(0, resource.Length - 4);
					folder = folder.Substring(folder.LastIndexOf('.') + 1);
					using (var reader = new System.IO.StreamReader(assembly.GetManifestResourceStream(resource)))
					{
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							var colon = line.IndexOf(':');
							if (line.StartsWith("#") || colon < 0)
								continue;
							Manifests[folder + "/" + line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
						}
					}
				}
				Manifests[""] = new string[0];
			}
			string[] components;
			return Manifests.TryGetValue(path, out components) ? Array.ConvertAll(components, name => typeof(Resources).Assembly.GetType(name, true)) : null;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>The registered asset (or its component of the type), else a blank asset named after the path's last part.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			var type = systemTypeInstance;
			Object asset;
			if (Registered.TryGetValue(path, out asset) && asset != null)
			{
				if (type.IsInstanceOfType(asset))
					return asset;
				var go = asset as GameObject;
				if ((object)go != null && typeof(Component).IsAssignableFrom(type))
					return go.GetComponent(type);
				return null;
			}
			var key = path + "\n" + type.FullName;
			if (Blanks.TryGetValue(key, out asset) && asset != null)
				return asset;
			var slash = path.LastIndexOf('/');
			var name = slash >= 0 ? path.Substring(slash + 1) : path;
			if (type == typeof(Object) || type == typeof(GameObject))
				asset = Prefabs.NewBlankPrefab(name, Manifest(path));
			else if (typeof(Component).IsAssignableFrom(type))
				asset = Prefabs.NewBlankPrefab(name, Manifest(path)).GetComponent(type);
			else
			{
				try
				{
					asset = (Object)Activator.CreateInstance(type, true);
				}
				catch (MissingMethodException)
				{
					asset = (Object)RuntimeHelpers.GetUninitializedObject(type);
					asset._instanceId = ++Object._nextId;
				}
				asset.name = name;
			}
			Blanks[key] = asset;
			return asset;
		}

		internal static void Reset()
		{
			Registered.Clear();
			Blanks.Clear();
		}
	}
}
