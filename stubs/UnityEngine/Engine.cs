// Stand-in for the engine's loop (UnityEngine): messages each frame, Invoke, Destroy, level
// loading, and Application, Time, Input, Screen, PlayerPrefs and Debug. Engine is the stand-in's
// own door for the host and the tests: it builds levels, feeds input and runs frames.
// Not the engine; see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static List<Component> deferred;
		static int? pendingLevel;

		/// <summary>Builds level n into the empty scene; the host sets it.</summary>
		public static Action<int> LevelBuilder;
		/// <summary>Each exception that a message threw, as the engine logs it.</summary>
		public static readonly List<string> Errors = new List<string>();

		// Input fed by the host for the next frame.
		internal static readonly HashSet<string> keysDown = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector2? click;
		internal static string typed;
		internal static readonly Dictionary<int, float> sliders = new Dictionary<int, float>();
		/// <summary>The GUI drawn in the last frame.</summary>
		public static readonly List<GUI.Drawn> Gui = new List<GUI.Drawn>();

		public static void Press(string key) { keysDown.Add(key); }
		public static void Axis(string name, float value) { axes[name] = value; }
		public static void Click(float x, float y) { click = new Vector2(x, y); }
		public static void Type(string text) { typed = text; }
		public static void Slide(int index, float value) { sliders[index] = value; }

		/// <summary>Empties the scene and the loop's state.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) Gone(go);
			objects.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			Errors.Clear();
			Gui.Clear();
			keysDown.Clear();
			axes.Clear();
			sliders.Clear();
			click = null;
			typed = null;
			pendingLevel = null;
			Application.loadedLevel = 0;
			Application.streamProgress.Clear();
			Time.time = 0f;
			Time.deltaTime = 0.02f;
			Time.timeScale = 1f;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.fullScreen = false;
		}

		/// <summary>Runs build with the engine's level-load rule: Awake and Main once all is made.</summary>
		public static void Build(Action build)
		{
			deferred = new List<Component>();
			try { build(); }
			finally
			{
				List<Component> made = deferred;
				deferred = null;
				foreach (Component c in made)
					if (c.gameObject.active) Awake(c);
			}
		}

		/// <summary>Makes an object and its children a prefab: an asset outside the scene, for Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in go.Tree()) objects.Remove(g);
			return go;
		}

		/// <summary>Loads level n at once.</summary>
		public static void Load(int level)
		{
			foreach (GameObject go in objects.Where(o => !o.kept).ToArray())
			{
				objects.Remove(go);
				Gone(go);
			}
			invokes.RemoveAll(i => i.Item1.destroyed);
			Application.loadedLevel = level;
			Build(() => LevelBuilder(level));
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			// Time advances by a fixed deltaTime each frame (0.02 s after Reset), so 50 Steps make
			// one second. Unity measures the real frame time instead.
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour mb in Live())
				if (!mb.started) { mb.started = true; Call(mb, "Start", null); }
			// FixedUpdate runs exactly once before each Update here, and fixedDeltaTime equals
			// deltaTime. In Unity the fixed step has its own length and may run zero or several
			// times in a frame.
			Send("FixedUpdate");
			Send("Update");
			foreach (var due in invokes.Where(i => Time.time >= i.Item3).ToArray())
			{
				invokes.Remove(due);
				if (!due.Item1.destroyed) Call(due.Item1, due.Item2, null);
			}
			Send("LateUpdate");
			Gui.Clear();
			GUI.sliderCount = 0;
			Send("OnGUI");
			keysDown.Clear();
			click = null;
			typed = null;
			sliders.Clear();
			foreach (Object o in destroyQueue.ToArray())
			{
				if (o is GameObject)
					foreach (GameObject go in ((GameObject)o).Tree().ToArray()) { objects.Remove(go); Gone(go); }
				else if (o is Component)
				{
					((Component)o).gameObject.components.Remove((Component)o);
					o.destroyed = true;
				}
				else o.destroyed = true;
			}
			destroyQueue.Clear();
			if (pendingLevel.HasValue)
			{
				int level = pendingLevel.Value;
				pendingLevel = null;
				Load(level);
			}
		}

		public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }

		internal static void RequestLoad(int level) { pendingLevel = level; }

		internal static IEnumerable<GameObject> ActiveObjects() { return objects.Where(go => go.active && !go.destroyed); }

		static IEnumerable<MonoBehaviour> Live()
		{
			return ActiveObjects().SelectMany(go => go.components).OfType<MonoBehaviour>().Where(mb => mb.enabled && mb.awoken).ToArray();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (!mb.destroyed && mb.enabled && mb.gameObject.active) Call(mb, message, null);
		}

		static void Gone(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		internal static void Created(Component c)
		{
			if (deferred != null) deferred.Add(c);
			else if (c.gameObject.active && objects.Contains(c.gameObject)) Awake(c);
		}

		internal static void Awaken(GameObject root)
		{
			foreach (GameObject go in root.Tree().Where(g => g.active).ToArray())
				foreach (Component c in go.components.ToArray())
					if (!c.awoken && (deferred == null || !deferred.Contains(c))) Awake(c);
		}

		static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			if (c is MonoBehaviour)
			{
				Call((MonoBehaviour)c, "Awake", null);
				Call((MonoBehaviour)c, "Main", null);
			}
		}

		/// <summary>Calls a message by name, public or private; an exception is logged and the frame goes on.</summary>
		internal static void Call(MonoBehaviour target, string message, object value)
		{
			MethodInfo method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1 && !m.IsGenericMethod);
			if (method == null) return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				string line = target.GetType().Name + "." + message + ": " + e.InnerException;
				Errors.Add(line);
				Console.WriteLine("Exception: " + line);
			}
		}
	}

	public static class Application
	{
		internal static readonly Dictionary<int, float> streamProgress = new Dictionary<int, float>();
		public static int loadedLevel { get; internal set; }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return GetStreamProgressForLevel(levelIndex) >= 1f; }
		public static float GetStreamProgressForLevel(int levelIndex)
		{
			float progress;
			return streamProgress.TryGetValue(levelIndex, out progress) ? progress : 1f;
		}
		/// <summary>The host's: how far level n has streamed (1 when not set).</summary>
		public static void SetStreamProgress(int levelIndex, float progress) { streamProgress[levelIndex] = progress; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime = 0.02f;
		public static float fixedDeltaTime { get { return deltaTime; } }
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
	}

	public static class Input
	{
		public static bool GetKeyDown(string name) { return Engine.keysDown.Contains(name); }
		/// <summary>
		/// GetKey answers like GetKeyDown here: it is true only during the one Step after Press,
		/// because keysDown is emptied at the end of each Step. Unity's GetKey stays true while the
		/// key is held.
		/// </summary>
		public static bool GetKey(string name) { return Engine.keysDown.Contains(name); }
		public static bool GetButton(string buttonName) { return Engine.keysDown.Contains(buttonName); }
		public static float GetAxis(string axisName)
		{
			float v;
			return Engine.axes.TryGetValue(axisName, out v) ? v : 0f;
		}
		/// <summary>
		/// A click counts as button 0 held only during the Step after Click, while Unity reports
		/// the button for as long as it is down.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Engine.click.HasValue; }
		// Screen coordinates: y counts up from the bottom, as the engine gives it.
		public static Vector3 mousePosition
		{
			// With no click this frame the position is the origin, where Unity gives the pointer's
			// last place.
			get { return Engine.click.HasValue ? new Vector3(Engine.click.Value.x, Screen.height - Engine.click.Value.y, 0) : Vector3.zero; }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir) { Console.WriteLine("DrawRay " + start + " " + dir); }
	}

	/// <summary>Values kept between runs in one plain text file in the working directory.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FileName))
						foreach (string line in File.ReadAllLines(FileName))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}
		static void Save() { File.WriteAllLines(FileName, Values.Select(kv => kv.Key + "\t" + kv.Value)); }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static float GetFloat(string key) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
		public static string GetString(string key) { return Get(key) ?? ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}
