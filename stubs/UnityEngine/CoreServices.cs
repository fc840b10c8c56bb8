// Stand-in for the Unity engine (UnityEngine): a plain replacement so the game's scripts run here.
// Engine services: Debug (writes to stdout), Gizmos (keeps state, draws nothing), Application, Screen,
// RuntimePlatform, Display, QualitySettings, Cursor, Input (a state that tests or the host set), PlayerPrefs (in memory),
// LayerMask, SystemLanguage, WWW, UnityException and the attributes the game uses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Log lines go to stdout, one line each; warnings and errors are prefixed.</summary>
	public static class Debug
	{
		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	/// <summary>Keeps colour and matrix; draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static Matrix4x4 matrix { get; set; }

		static Gizmos()
		{
			Reset();
		}

		internal static void Reset()
		{
			color = Color.white;
			matrix = Matrix4x4.TRS(new Vector3(0f, 0f, 0f), Quaternion.identity, new Vector3(1f, 1f, 1f));
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public static class Application
	{
		static string _loadedLevelName = "";

		public static bool isEditor
		{
			get { return false; }
		}

		public static string loadedLevelName
		{
			get { return _loadedLevelName; }
		}

		/// <summary>Stand-in only: set once Quit has been called.</summary>
		public static bool HasQuit { get; private set; }

		/// <summary>The PC player, unless the host or a test sets another (the setter is the stand-in's).</summary>
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;

		public static void Quit()
		{
			HasQuit = true;
		}

		/// <summary>Unloads every scene object not kept with DontDestroyOnLoad (at the frame's end when called during a frame) and records the name.</summary>
		public static void LoadLevel(string name)
		{
			if (Engine.InFrame)
				Engine.PendingLevel = name;
			else
				DoLoadLevel(name);
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(index.ToString());
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			return new AsyncOperation();
		}

		internal static void DoLoadLevel(string name)
		{
			foreach (var go in Engine.GameObjects.ToArray())
			{
				if (go._destroyed || (object)go._transform._parent != null || go._isPrefab || go._keepOnLoad)
					continue;
				Engine.DestroyNow(go);
			}
			_loadedLevelName = name;
			Debug.Log("Level loaded: " + name);
			Engine.LevelWasLoaded(0);
		}

		internal static void Reset()
		{
			_loadedLevelName = "";
			HasQuit = false;
			platform = RuntimePlatform.WindowsPlayer;
		}
	}

	public enum RuntimePlatform
	{
		WindowsPlayer = 2,
		Android = 11
	}

	public struct Resolution
	{
		public int width { get; set; }

		public int height { get; set; }

		public int refreshRate { get; set; }

		public override string ToString()
		{
			return width + " x " + height + " @ " + refreshRate + "Hz";
		}
	}

	/// <summary>
	/// A monitor that lists a few common resolutions, smallest first, with the desktop at the largest;
	/// the game starts in a 1280x720 window. SetResolution records what it is given.
	/// </summary>
	public static class Screen
	{
		static readonly int[,] _sizes = { { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1366, 768 }, { 1600, 900 }, { 1920, 1080 } };
		static int _width;
		static int _height;

		static Screen()
		{
			Reset();
		}

		public static int width
		{
			get { return _width; }
		}

		public static int height
		{
			get { return _height; }
		}

		public static bool fullScreen { get; set; }

		public static Resolution[] resolutions
		{
			get
			{
				var list = new Resolution[_sizes.GetLength(0)];
				for (var i = 0; i < list.Length; i++)
					list[i] = new Resolution { width = _sizes[i, 0], height = _sizes[i, 1], refreshRate = 60 };
				return list;
			}
		}

		public static Resolution currentResolution
		{
			get { return resolutions[_sizes.GetLength(0) - 1]; }
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			_width = width;
			_height = height;
			fullScreen = fullscreen;
		}

		internal static void Reset()
		{
			_width = 1280;
			_height = 720;
			fullScreen = false;
		}
	}

	public class Display
	{
		public static Display main = new Display();

		public static Display[] displays = { main };
	}

	public static class QualitySettings
	{
		static readonly string[] _names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int _level = 3;

		public static string[] names
		{
			get { return (string[])_names.Clone(); }
		}

		public static int GetQualityLevel()
		{
			return _level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			_level = Math.Max(0, Math.Min(index, _names.Length - 1));
		}

		internal static void Reset()
		{
			_level = 3;
		}
	}

	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}

	public static class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	/// <summary>A touch; settable here so that tests can build them.</summary>
	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public Vector2 deltaPosition { get; set; }

		public float deltaTime { get; set; }

		public int tapCount { get; set; }

		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// No hardware: keys, mouse buttons, axes, touches and the mouse position are a state set through the
	/// stand-in-only setters (nothing is down by default). GetKeyDown/GetKeyUp compare with the state at the
	/// end of the previous frame, so a key set before Frames.Run is "down" during that frame only.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _previousKeys = new HashSet<KeyCode>();
		static readonly bool[] _buttons = new bool[7];
		static readonly bool[] _previousButtons = new bool[7];
		static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		static Touch[] _touches = new Touch[0];

		/// <summary>Settable here (stand-in only).</summary>
		public static Vector3 mousePosition { get; set; }

		public static bool GetKey(KeyCode key)
		{
			return _keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _keys.Contains(key) && !_previousKeys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !_keys.Contains(key) && _previousKeys.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return _buttons[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return _buttons[button] && !_previousButtons[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !_buttons[button] && _previousButtons[button];
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return _axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static int touchCount
		{
			get { return _touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])_touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return _touches[index];
		}

		/// <summary>Stand-in only: holds a key down or lets it go.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				_keys.Add(key);
			else
				_keys.Remove(key);
		}

		/// <summary>Stand-in only: holds a mouse button (0 left, 1 right, 2 middle) down or lets it go.</summary>
		public static void SetMouseButton(int button, bool down)
		{
			_buttons[button] = down;
		}

		/// <summary>Stand-in only: the value GetAxis gives for the axis until set again.</summary>
		public static void SetAxis(string axisName, float value)
		{
			_axes[axisName] = value;
		}

		/// <summary>Stand-in only: the current touches.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			_touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		internal static void EndFrame()
		{
			_previousKeys.Clear();
			_previousKeys.UnionWith(_keys);
			Array.Copy(_buttons, _previousButtons, _buttons.Length);
		}

		internal static void Reset()
		{
			_keys.Clear();
			_previousKeys.Clear();
			Array.Clear(_buttons, 0, _buttons.Length);
			Array.Clear(_previousButtons, 0, _previousButtons.Length);
			_axes.Clear();
			_touches = new Touch[0];
			mousePosition = new Vector3(0f, 0f, 0f);
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	/// <summary>Kept in memory.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return _values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return _values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object value;
			return _values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			_values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			_values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			_values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return _values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			_values.Remove(key);
		}

		public static void DeleteAll()
		{
			_values.Clear();
		}

		public static void Save()
		{
		}
	}

	/// <summary>A layer mask; layer names are Unity's built-in ones plus those declared with SetLayerName.</summary>
	public struct LayerMask
	{
		static readonly string[] _names = new string[32];

		int _mask;

		static LayerMask()
		{
			Reset();
		}

		public int value
		{
			get { return _mask; }
			set { _mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask._mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			return new LayerMask { _mask = intVal };
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < 32 ? _names[layer] ?? "" : "";
		}

		public static int NameToLayer(string layerName)
		{
			for (var i = 0; i < 32; i++)
				if (_names[i] == layerName)
					return i;
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			var mask = 0;
			foreach (var name in layerNames)
			{
				var layer = NameToLayer(name);
				if (layer >= 0)
					mask |= 1 << layer;
			}
			return mask;
		}

		/// <summary>Stand-in only: declares the name of one of the project's layers (8 to 31).</summary>
		public static void SetLayerName(int layer, string name)
		{
			_names[layer] = name;
		}

		internal static void Reset()
		{
			Array.Clear(_names, 0, _names.Length);
			_names[0] = "Default";
			_names[1] = "TransparentFX";
			_names[2] = "Ignore Raycast";
			_names[4] = "Water";
			_names[5] = "UI";
		}
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}

	/// <summary>A download; only its type is used (IAsyncOperationWrapper's parameters).</summary>
	public sealed class WWW
	{
		public WWW(string url)
		{
			this.url = url;
		}

		public string url { get; private set; }
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}

		public UnityException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}

		public AddComponentMenu(string menuName, int order)
		{
		}
	}
}
