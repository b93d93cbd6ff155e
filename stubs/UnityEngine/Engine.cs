// A stand-in for the Unity engine: the player loop, time, input, screen, immediate-mode GUI, saved preferences,
// scene loading and coroutines. The host (a program, or a test) sets the input and runs the frames; nothing is
// drawn, GUI calls are only recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Stand-in only: what Unity's player does. The host hands in the build's scene list as (name, builder) pairs,
	// loads a scene and runs frames.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static (string name, Action build)[] scenes;
		internal static int pending = -1;
		internal static AsyncOperation loading;
		static int frame;

		public static IReadOnlyList<GameObject> Objects => objects;
		public static bool HasQuit { get; internal set; }

		public static void Start(int width, int height, string prefsPath, params (string name, Action build)[] buildScenes)
		{
			scenes = buildScenes;
			Screen.width = width;
			Screen.height = height;
			PlayerPrefs.path = prefsPath;
			Time.now = Time.fixedNow = Time.real = Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.Reset();
			GUI.Drawn.Clear();
			AudioSource.Played.Clear();
			HasQuit = false;
			pending = -1;
		}

		internal static int IndexOf(string name) => Array.FindIndex(scenes, s => s.name == name);

		// Every object and coroutine of the old scene goes, the builder runs, then Awake on each behaviour.
		public static void Load(int index)
		{
			objects = new List<GameObject>();
			routines.Clear();
			Physics.Reset();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			scenes[index].build();
			Send("Awake");
		}

		// A frame of dt seconds: Start where it is due, the fixed steps that scaled time allows (FixedUpdate,
		// physics, then the coroutines waiting for it), Update, coroutines, OnGUI once, then a pending scene change.
		public static void Frame(float dt)
		{
			frame++;
			Time.real += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.now += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				if (Call(b, "Start") is IEnumerator routine)
				{
					StartCoroutine(routine);
				}
			}
			float delta = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			while (Time.fixedNow + Time.fixedDeltaTime <= Time.now)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Send("FixedUpdate");
				Physics.Simulate();
				Resume(c => c.wait is WaitForFixedUpdate);
			}
			Time.deltaTime = delta;
			Send("Update");
			Resume(c => c.wait == null ? c.frame < frame : c.wait is WaitForSeconds ? Time.now >= c.until : c.wait is AsyncOperation op && op.isDone);
			GUI.Drawn.Clear();
			Send("OnGUI");
			Input.EndFrame();
			if (pending >= 0)
			{
				int next = pending;
				pending = -1;
				if (loading != null)
				{
					loading.isDone = true;
				}
				Load(next);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours() => objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray());

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				Call(b, message);
			}
		}

		// Messages are found by name, public or private.
		internal static void Send(GameObject target, string message, object argument)
		{
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray())
			{
				Call(b, message, argument);
			}
		}

		static object Call(MonoBehaviour b, string message, params object[] arguments)
		{
			if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
			{
				method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[(b.GetType(), message)] = method;
			}
			return method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arguments, null);
		}

		// Runs to the first yield at once.
		internal static Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine };
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				routines.Remove(c);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frame;
			c.until = Time.now + ((c.wait as WaitForSeconds)?.seconds ?? 0);
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in routines.ToArray().Where(ready))
			{
				Advance(c);
			}
		}
	}

	public class YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal double until;
	}

	// In scaled time.
	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForFixedUpdate : YieldInstruction
	{
	}

	// Done when its scene change comes.
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// Game time is scaled by timeScale; real time is not; fixed steps are Time.fixedDeltaTime of scaled time.
	public static class Time
	{
		internal static double now, fixedNow, real;
		public const float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;

		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup => (float)real;
	}

	public static class Screen
	{
		public static int width, height;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode
	{
		LeftArrow,
		RightArrow,
		DownArrow,
		X,
		Z,
	}

	// The host sets the state (mouseHeld, touches and keys are stand-in only); a release or a key-down counts in
	// the first frame that differs from the frame before.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		static bool mouseHeldBefore;
		public static readonly List<Vector2> touches = new List<Vector2>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
		public static Vector3 acceleration;
		public static bool multiTouchEnabled;

		public static int touchCount => touches.Count;

		public static Touch GetTouch(int index) => new Touch { position = touches[index] };
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseHeldBefore && !mouseHeld;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysBefore.Contains(key);

		internal static void EndFrame()
		{
			mouseHeldBefore = mouseHeld;
			keysBefore = new HashSet<KeyCode>(keys);
		}

		internal static void Reset()
		{
			mouseHeld = mouseHeldBefore = multiTouchEnabled = false;
			touches.Clear();
			keys.Clear();
			keysBefore.Clear();
			mousePosition = acceleration = Vector3.zero;
		}
	}

	public enum ScaleMode
	{
		StretchToFill,
	}

	// Each call is recorded for the current frame (kind, texture name or text, rect), so a host can list what is
	// on screen.
	public static class GUI
	{
		public static readonly List<(string kind, string what, Rect rect)> Drawn = new List<(string, string, Rect)>();

		public static void DrawTexture(Rect position, Texture image) => Drawn.Add(("texture", image?.name, position));

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) => DrawTexture(position, image);

		public static void Label(Rect position, Texture image) => Drawn.Add(("label", image?.name, position));

		public static void Label(Rect position, string text, GUIStyle style) => Drawn.Add(("text", text, position));

		// While the mouse is held inside the rect, the value follows the pointer's GUI y linearly from topValue at
		// the top edge to bottomValue at the bottom.
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb)
		{
			float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
			if (Input.mouseHeld && x >= position.x && x <= position.x + position.width && y >= position.y && y <= position.y + position.height)
			{
				value = topValue + (y - position.y) / position.height * (bottomValue - topValue);
			}
			Drawn.Add(("slider", value.ToString("0"), position));
			return value;
		}
	}

	// Kept in a plain text file, a "key=value" line each, written on every SetInt; path is stand-in only.
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, int> values;

		public static string path
		{
			get => file;
			set
			{
				file = value;
				values = null;
			}
		}

		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	// A scene change comes at the end of the current frame.
	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(int index) => Engine.pending = index;

		public static void LoadLevel(string name) => LoadLevel(Engine.IndexOf(name));

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			LoadLevel(levelName);
			return Engine.loading = new AsyncOperation();
		}

		// Marks the program as ended for the host.
		public static void Quit() => Engine.HasQuit = true;
	}

	// Nothing is drawn.
	public static class Debug
	{
		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
