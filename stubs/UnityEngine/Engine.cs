// Stand-in for the Unity engine, written for this project: the frame loop (Awake, Start, Update,
// coroutines, OnGUI, end-of-frame Destroy and scene loads) and the static services the scripts
// call (Application, Time, Input, Screen, Debug, Resources). Engine is what the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
		static Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
		internal static string pendingScene;

		/// <summary>Objects made while this is set are assets (prefabs): not in the scene, never run.</summary>
		public static bool BuildingAsset;
		public static int FrameCount;
		/// <summary>Set by the host: the asset at a Resources path (requested type, or null), or null.</summary>
		public static Func<string, Type, Object> ResourceLoader;
		/// <summary>Set by the host: builds the named scene.</summary>
		public static Action<string> SceneLoader;
		public static Action<string> LogHandler = Console.WriteLine;

		public static List<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }
		/// <summary>True while a coroutine runs (it may be waiting on real time or the network).</summary>
		public static bool CoroutinesRunning { get { return Behaviours().Any(b => b.coroutines.Count > 0); } }

		public static void RunFrame()
		{
			FrameCount++;
			Input.BeginFrame();
			for (bool any = true; any; )
			{
				any = false;
				foreach (var b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
				{
					b.started = true;
					any = true;
					var r = Send(b, "Start") as IEnumerator;
					if (r != null) b.StartCoroutine(r);
				}
			}
			foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "Update");
			foreach (var b in Behaviours())
			{
				foreach (var c in b.coroutines.ToList())
				{
					if (b.destroyed || c.done || c.startFrame >= FrameCount || c.waitFor != null && !c.waitFor.done) continue;
					c.waitFor = null;
					Step(c);
				}
				b.coroutines.RemoveAll(c => c.done);
			}
			// Called once per frame here, unlike Unity, which may call OnGUI several times a
			// frame, once per GUI event.
			foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "OnGUI");
			EndFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList();
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Send(b, "Awake");
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) c.done = true;
				else c.waitFor = c.routine.Current as Coroutine;
			}
			catch (Exception e)
			{
				c.done = true;
				LogHandler(e.ToString());
			}
		}

		// A message is a parameterless method of that name on the class or a base class, private too.
		static object Send(MonoBehaviour b, string name)
		{
			string key = b.GetType().FullName + "." + name;
			MethodInfo m;
			if (!messages.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[key] = m;
			}
			if (m == null) return null;
			try
			{
				return m.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				LogHandler(e.InnerException.ToString());
				return null;
			}
		}

		static void EndFrame()
		{
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (var o in list) Kill(o);
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				foreach (var go in objects.ToList()) if (go.transform.parentT == null && !go.keep) Kill(go);
				objects.RemoveAll(o => o.destroyed);
				if (SceneLoader != null) SceneLoader(scene);
			}
			objects.RemoveAll(o => o.destroyed);
		}

		static void Kill(Object o)
		{
			var go = o as GameObject;
			if (go != null)
			{
				if (go.destroyed) return;
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
				foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
				var parent = go.transform.parentT;
				if (parent != null && !parent.destroyed) parent.children.Remove(go.transform);
			}
			else if (o is Transform)
			{
				Kill(((Transform)o).gameObject);
			}
			else
			{
				o.destroyed = true;
			}
		}

		/// <summary>Destroys everything, kept objects too, and clears the frame and input state.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList()) Kill(go);
			objects.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			FrameCount = 0;
			Input.Reset();
		}

		internal static Object Load(string path, Type type)
		{
			Object o = ResourceLoader == null ? null : ResourceLoader(path, type);
			// A typed load that finds no asset gives a placeholder, cached per type and path,
			// unlike Unity, which returns null.
			if (o != null || type == null) return o;
			string key = type.FullName + ":" + path;
			if (!placeholders.TryGetValue(key, out o))
			{
				BuildingAsset = true;
				o = type == typeof(GameObject) ? new GameObject(path) : (Object)Activator.CreateInstance(type);
				BuildingAsset = false;
				o.name = path;
				placeholders[key] = o;
			}
			return o;
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
	}

	public static class Time
	{
		static Stopwatch clock = Stopwatch.StartNew();
		/// <summary>
		/// Fixed at 1/60 second, unlike Unity, where it is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60f; } }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static int frameCount { get { return Engine.FrameCount; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed settable fields, unlike Unity, where these read the real window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.LogHandler(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Prefixes the text and logs it as Log does, unlike Unity, which logs it unchanged as an
		/// error entry.
		/// </summary>
		public static void LogError(object message) { Engine.LogHandler("Error: " + message); }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return Engine.Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Engine.Load(path, null); }
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool mouseHeld, mouseBefore, mouseDown;
		public static Vector3 mousePosition { get; private set; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		/// <summary>Set by the host: the keys held from now on.</summary>
		public static void SetKeys(IEnumerable<KeyCode> keys) { held = new HashSet<KeyCode>(keys); }
		/// <summary>Set by the host: the left button state and the pointer's screen position.</summary>
		public static void SetMouse(bool pressed, Vector3 position)
		{
			mouseHeld = pressed;
			mousePosition = position;
		}

		internal static void BeginFrame()
		{
			down = new HashSet<KeyCode>(held.Except(heldBefore));
			heldBefore = new HashSet<KeyCode>(held);
			mouseDown = mouseHeld && !mouseBefore;
			mouseBefore = mouseHeld;
		}

		internal static void Reset()
		{
			held.Clear();
			heldBefore.Clear();
			down.Clear();
			mouseHeld = mouseBefore = mouseDown = false;
			mousePosition = Vector3.zero;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}
}
