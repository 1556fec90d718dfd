// A plain stand-in for the Unity 4 engine, written from how the game's scripts use it: the frame
// loop, coroutines, scene loading, input, saved settings. Engine is the part that the host program
// drives: it registers scene builders, loads a scene, sets input and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Where Debug.Log, sounds, scene loads and script exceptions are reported.
		/// </summary>
		public static Action<string> log = Console.WriteLine;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<Routine> routines = new List<Routine>();
		internal static string loadedLevel;
		internal static string pendingLevel;
		static int frame;

		/// <summary>
		/// The controls that the last OnGUI pass drew, and the one to click in the next pass.
		/// </summary>
		public static readonly List<string> controls = new List<string>();
		public static int clickControl = -1;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float until;
			public int startFrame;
		}

		public static void Register(string level, Action build)
		{
			builders[level] = build;
		}

		public static bool Knows(string level)
		{
			return builders.ContainsKey(level);
		}

		/// <summary>
		/// The active objects of the running scene.
		/// </summary>
		public static List<GameObject> Objects()
		{
			return scene.Where(g => g.activeInHierarchy).ToList();
		}

		public static IDictionary<string, int> SavedPrefs()
		{
			return PlayerPrefs.values;
		}

		/// <summary>
		/// Keeps an object, with its children, out of the running scene, to be copied by Instantiate.
		/// </summary>
		public static GameObject Prefab(GameObject original)
		{
			scene.Remove(original);
			for (int i = 0; i < original.transform.childCount; i++)
			{
				Prefab(original.transform.GetChild(i).gameObject);
			}
			return original;
		}

		/// <summary>
		/// Every object of the scene goes, the named scene is built and its behaviours get Awake.
		/// </summary>
		public static void Load(string level)
		{
			Unload();
			loadedLevel = level;
			log("[scene] " + level);
			builders[level]();
			foreach (GameObject g in scene.ToArray())
			{
				AwakeTree(g);
			}
		}

		/// <summary>
		/// Forgets the scene, the time, the input and the saved settings.
		/// </summary>
		public static void Reset()
		{
			Unload();
			loadedLevel = null;
			Time.time = 0;
			Input.Clear();
			Input.values.Clear();
			Input.mousePosition = Vector3.zero;
			Input.pads = 0;
			PlayerPrefs.DeleteAll();
		}

		public static void SetInput(string name, float value)
		{
			if (value != 0 && Input.GetAxis(name) == 0)
			{
				Input.down.Add(name);
			}
			Input.values[name] = value;
		}

		public static void PressKey(KeyCode key)
		{
			Input.keys.Add(key);
		}

		public static void SetMouse(float x, float y, bool down, bool up)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.mouseDown = down;
			Input.mouseUp = up;
		}

		public static void SetPads(int count)
		{
			Input.pads = count;
		}

		/// <summary>
		/// One frame of 0.02 s: Start, FixedUpdate, physics, Update, coroutines, OnGUI, then the
		/// destroys and a pending level load.
		/// </summary>
		public static void Step()
		{
			frame++;
			Time.time += Time.deltaTime;
			StartAll();
			Send("FixedUpdate");
			Physics.Simulate();
			Send("Update");
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(routine);
				}
				else if (routine.startFrame < frame && Time.time >= routine.until && !Advance(routine))
				{
					routines.Remove(routine);
				}
			}
			controls.Clear();
			Send("OnGUI");
			clickControl = -1;
			foreach (Object o in doomed.ToArray())
			{
				if (o is GameObject g)
				{
					Kill(g);
				}
				else if (o is Component c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			doomed.Clear();
			Input.Clear();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		static void Unload()
		{
			foreach (GameObject g in scene.ToArray())
			{
				Kill(g);
			}
			routines.Clear();
			doomed.Clear();
			Physics.touching.Clear();
		}

		static void StartAll()
		{
			bool started = true;
			while (started)
			{
				started = false;
				foreach (MonoBehaviour b in Behaviours())
				{
					if (!b.awoken)
					{
						b.awoken = true;
						Call(b, "Awake");
					}
					if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
					{
						b.started = started = true;
						Call(b, "Start");
					}
				}
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					Call(b, message);
				}
			}
		}

		internal static void AwakeTree(GameObject g)
		{
			if (!g.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
			{
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
			}
			for (int i = 0; i < g.transform.childCount; i++)
			{
				AwakeTree(g.transform.GetChild(i).gameObject);
			}
		}

		static void Kill(GameObject g)
		{
			for (int i = g.transform.childCount - 1; i >= 0; i--)
			{
				Kill(g.transform.GetChild(i).gameObject);
			}
			g.transform.Detach();
			g.destroyed = true;
			foreach (Component c in g.components)
			{
				c.destroyed = true;
			}
			scene.Remove(g);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				method = methods[(type, name)] = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			return method;
		}

		/// <summary>
		/// Calls a script's message method where it has one; an exception is reported and play
		/// goes on, as in the engine.
		/// </summary>
		internal static void Call(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo method = Method(b.GetType(), message);
			try
			{
				method?.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				log(e.InnerException.GetType().Name + " in " + b.GetType().Name + "." + message + ": " + e.InnerException.Message);
			}
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
		{
			var routine = new Routine { owner = owner, steps = steps, startFrame = frame };
			if (Advance(routine))
			{
				routines.Add(routine);
			}
		}

		static bool Advance(Routine routine)
		{
			if (!routine.steps.MoveNext())
			{
				return false;
			}
			routine.until = routine.steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
			return true;
		}
	}

	public static class Input
	{
		internal static readonly Dictionary<string, float> values = new Dictionary<string, float>();
		internal static readonly HashSet<string> down = new HashSet<string>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool mouseDown, mouseUp;
		internal static int pads;

		public static Vector3 mousePosition { get; internal set; }

		internal static void Clear()
		{
			down.Clear();
			keys.Clear();
			mouseDown = mouseUp = false;
		}

		public static float GetAxis(string axisName)
		{
			return values.TryGetValue(axisName, out float value) ? value : 0;
		}

		public static float GetAxisRaw(string axisName)
		{
			return GetAxis(axisName);
		}

		public static bool GetButton(string buttonName)
		{
			return GetAxis(buttonName) != 0;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return down.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static string[] GetJoystickNames()
		{
			return Enumerable.Range(1, pads).Select(i => "Gamepad " + i).ToArray();
		}
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();

		public static int GetInt(string key)
		{
			return values.TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void Save()
		{
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public static class Application
	{
		public static string loadedLevelName
		{
			get { return Engine.loadedLevel; }
		}

		/// <summary>
		/// Loads at the end of the frame; a scene that was never registered is reported and nothing
		/// loads.
		/// </summary>
		public static void LoadLevel(string name)
		{
			if (Engine.Knows(name))
			{
				Engine.pendingLevel = name;
			}
			else
			{
				Engine.log("[scene] no scene named '" + name + "' to load");
			}
		}
	}
}
