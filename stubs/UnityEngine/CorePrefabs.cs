// Stand-in for the Unity engine (UnityEngine): a plain replacement so the game's scripts run here.
// Instantiate (copying a GameObject hierarchy with its components), blank prefabs, and Resources.
//
// Copying a component copies what Unity would serialise: for the engine's own component types
// (namespace UnityEngine*) every field, for the game's scripts their public fields; references to objects
// inside the copied hierarchy are remapped to the copy, arrays and lists are copied, [Serializable] plain
// objects are copied shallowly, delegates and other objects are left as the new component's constructor made them.
//
// Prefabs: Resources.Load builds the game's prefab from its line in the manifests src/Resources/*.txt (see
// PrefabLine): its objects, components, layers and inspector values. A path nothing was registered under and no
// line names gives a blank asset. GetComponent* answers as Unity does: a component an object lacks is null. The
// null public fields of a prefab's components (and of components added to its instances later) of engine component
// types (Component subclasses in namespace UnityEngine*), of the game's concrete scripts, or GameObject are filled
// with placeholders before their Awake, as deserialising a prefab would (and those of the engine's asset types,
// such as Material or Sprite, with blank assets): a new child GameObject named after the field, carrying such a
// component (with a RectTransform for RectTransform and UnityEngine.UI types); null public arrays of those types, and of
// serialisable values, become empty arrays. Interfaces and abstract types are never created.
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

		/// <summary>
		/// A prefab built from its manifest line (a blank one without): its root has a RectTransform (a Transform
		/// too), so that asking it for one replaces nothing. Its objects get their components, then their
		/// inspector values, then the null public fields of their components are filled with placeholders.
		/// </summary>
		internal static GameObject NewPrefab(string name, PrefabLine line)
		{
			var go = new GameObject(name, true) { _blank = true };
			go.ReplaceTransform(new RectTransform());
			if (line == null)
				return go;
			var components = new List<Component>();
			Build(go, line, components);
			SetValues(go, go, line);
			foreach (var component in components)
				FillBlankFields(component);
			return go;
		}

		static void Build(GameObject go, PrefabLine line, List<Component> components)
		{
			if (line.Layer >= 0)
				go.layer = line.Layer;
			go._activeSelf = line.Active;
			foreach (var type in line.Components)
			{
				if (type.Namespace == "UnityEngine.UI" && !(go._transform is RectTransform))
					go.ReplaceTransform(new RectTransform());
				if (typeof(Transform).IsAssignableFrom(type))
				{
					go.AddComponent(type);
					continue;
				}
				var component = (Component)Activator.CreateInstance(type, true);
				go.Attach(component);
				components.Add(component);
			}
			foreach (var childLine in line.Children)
			{
				var child = NewChild(go, childLine.Name, false);
				child._transform._localPosition = childLine.Position;
				Build(child, childLine, components);
			}
		}

		static void SetValues(GameObject root, GameObject go, PrefabLine line)
		{
			foreach (var value in line.Values)
			{
				var dot = value.Key.IndexOf('.');
				var typeName = value.Key.Substring(0, dot);
				Component target = null;
				foreach (var c in go._components)
					if ((object)target == null && (c.GetType().Name == typeName || c.GetType().FullName == typeName))
						target = c;
				if ((object)target == null)
					throw new InvalidOperationException(line.Name + ": no component " + typeName + " for " + value.Key);
				SetPath(target, value.Key.Substring(dot + 1).Split('.'), 0, value.Value, root);
			}
			foreach (var childLine in line.Children)
				SetValues(root, go._transform.Find(childLine.Name)._gameObject, childLine);
		}

		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static object SetPath(object target, string[] path, int index, string text, GameObject root)
		{
			FieldInfo field = null;
			PropertyInfo property = null;
			for (var t = target.GetType(); t != null && field == null && property == null; t = t.BaseType)
			{
				field = t.GetField(path[index], AnyInstance | BindingFlags.DeclaredOnly);
				property = field == null ? t.GetProperty(path[index], AnyInstance | BindingFlags.DeclaredOnly) : null;
			}
			if (field == null && property == null)
				throw new InvalidOperationException(target.GetType().Name + " has no field " + path[index]);
			var type = field != null ? field.FieldType : property.PropertyType;
			object value;
			if (index == path.Length - 1)
				value = ParseValue(text, type, root);
			else
			{
				value = field != null ? field.GetValue(target) : property.GetValue(target);
				// An asset the prefab refers to (a sound's clip) is a blank one until its values are set.
				if (value == null && IsBlankAssetType(type))
					value = BlankAsset(type, path[index]);
				value = SetPath(value, path, index + 1, text, root);
			}
			if (field != null)
				field.SetValue(target, value);
			else
				property.SetValue(target, value);
			return target;
		}

		/// <summary>
		/// A value as the manifest writes it: a number, true or false, an enum's member (flags joined with |),
		/// a text, a vector or colour as numbers apart, a list as items apart with commas, and an object of the
		/// prefab (or its component of the field's type) as its path from the root ("." for the root).
		/// </summary>
		static object ParseValue(string text, Type type, GameObject root)
		{
			text = text.Trim();
			if (type == typeof(string))
				return text;
			if (type.IsEnum)
				return Enum.Parse(type, text.Replace('|', ','));
			if (type.IsPrimitive)
				return Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
			if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
			{
				var parts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				var numbers = Array.ConvertAll(parts, p => (object)PrefabLine.Number(p));
				return Activator.CreateInstance(type, numbers);
			}
			var element = type.IsArray ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				var items = text.Length == 0 ? new string[0] : text.Split(',');
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (var item in items)
					list.Add(ParseValue(item, element, root));
				if (!type.IsArray)
					return list;
				var array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			var found = text == "." ? root._transform : root._transform.Find(text);
			if ((object)found == null)
				throw new InvalidOperationException(root.name + " has no object " + text);
			if (type == typeof(GameObject))
				return found._gameObject;
			return found._gameObject.FindComponent(type) ?? throw new InvalidOperationException(text + " has no " + type.Name);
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
				if (ft.IsArray ? IsSerialisedElement(ft.GetElementType()) : CanPlaceholder(ft) || IsBlankAssetType(ft))
					list.Add(f);
			}
			fields = list.ToArray();
			FillableFields[type] = fields;
			return fields;
		}

		/// <summary>Unity serialises a public array of these, so a prefab's is never null.</summary>
		static bool IsSerialisedElement(Type type)
		{
			return IsEngineObjectType(type) || type.IsPrimitive || type.IsEnum || type == typeof(string)
				|| type.IsDefined(typeof(SerializableAttribute), false);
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
					f.SetValue(component, BlankAsset(ft, f.Name));
				else
					f.SetValue(component, MakePlaceholder(owner, f.Name, ft));
			}
		}

		/// <summary>A child object of a prefab (or of a placeholder of one), blank as its owner is.</summary>
		static GameObject NewChild(GameObject owner, string name, bool rect)
		{
			var child = new GameObject(name, true) { _blank = true, _blankDepth = owner._blankDepth + 1 };
			if (rect)
				child.ReplaceTransform(new RectTransform());
			child._transform.SetParent(owner._transform, false);
			return child;
		}

		/// <summary>A blank asset of the engine's (a material, a clip ...) with the name.</summary>
		internal static Object BlankAsset(Type type, string name)
		{
			Object asset;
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
			return asset;
		}

		static object MakePlaceholder(GameObject owner, string name, Type type)
		{
			var child = NewChild(owner, name, type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI");
			if (type == typeof(GameObject))
				return child;
			if (typeof(Transform).IsAssignableFrom(type))
				return child._transform;
			return child.AddComponent(type);
		}
	}

	/// <summary>
	/// A prefab of a manifest and its objects. The manifest's lines: "# ..." a comment; "&lt;name&gt;: &lt;component
	/// type&gt; ..." a prefab (full type names). Lines indented by one more tab than an object's line add to it:
	/// "layer &lt;number&gt;" its layer; "inactive" it is switched off; "&lt;Component&gt;.&lt;field&gt;[.&lt;field&gt;] = &lt;value&gt;" an
	/// inspector value of its component of that class (short name; the first of that name, or a full name), through
	/// its fields and properties (an asset on the way, such as a sound's clip, is a blank one); "&lt;name&gt; [x y z]:
	/// &lt;component type&gt; ..." a child at that local position.
	/// </summary>
	internal sealed class PrefabLine
	{
		internal string Name;
		internal Type[] Components;
		internal int Layer = -1;
		internal bool Active = true;
		internal Vector3 Position;
		internal readonly List<KeyValuePair<string, string>> Values = new List<KeyValuePair<string, string>>();
		internal readonly List<PrefabLine> Children = new List<PrefabLine>();

		internal static List<PrefabLine> Read(System.IO.TextReader reader)
		{
			var prefabs = new List<PrefabLine>();
			var open = new List<PrefabLine>();
			string text;
			while ((text = reader.ReadLine()) != null)
			{
				var depth = 0;
				while (depth < text.Length && text[depth] == '\t')
					depth++;
				var line = text.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				var owner = depth > 0 ? open[depth - 1] : null;
				var equals = line.IndexOf('=');
				var colon = line.IndexOf(':');
				if (depth > 0 && line.StartsWith("layer "))
					owner.Layer = int.Parse(line.Substring(6));
				else if (depth > 0 && line == "inactive")
					owner.Active = false;
				else if (depth > 0 && equals > 0)
					owner.Values.Add(new KeyValuePair<string, string>(line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim()));
				else if (colon > 0)
				{
					var head = line.Substring(0, colon).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					var names = line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					var prefab = new PrefabLine
					{
						Name = head[0],
						Components = Array.ConvertAll(names, name => typeof(Resources).Assembly.GetType(name, true))
					};
					if (head.Length == 4)
						prefab.Position = new Vector3(Number(head[1]), Number(head[2]), Number(head[3]));
					(owner == null ? prefabs : owner.Children).Add(prefab);
					if (open.Count > depth)
						open.RemoveRange(depth, open.Count - depth);
					open.Add(prefab);
				}
				else
					throw new FormatException("Manifest line not understood: " + text);
			}
			return prefabs;
		}

		internal static float Number(string text)
		{
			return float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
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

		static readonly Dictionary<string, PrefabLine> Manifests = new Dictionary<string, PrefabLine>();

		/// <summary>
		/// What the game's prefab under this path holds: the game ships each Resources folder's prefabs as the
		/// embedded manifest Resources/&lt;folder&gt;.txt (its format is PrefabLine's).
		/// </summary>
		static PrefabLine Manifest(string path)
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
						foreach (var prefab in PrefabLine.Read(reader))
							Manifests[folder + "/" + prefab.Name] = prefab;
				}
				Manifests[""] = null;
			}
			PrefabLine line;
			return Manifests.TryGetValue(path, out line) ? line : null;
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
				asset = Prefabs.NewPrefab(name, Manifest(path));
			else if (typeof(Component).IsAssignableFrom(type))
				asset = Prefabs.NewPrefab(name, Manifest(path)).GetComponent(type);
			else
				asset = Prefabs.BlankAsset(type, name);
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
