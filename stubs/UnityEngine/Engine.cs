// Stand-in for the Unity engine's player loop, scenes and resources: runs the scripts frame by frame for a host program; no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances the clock by exactly 1/60 s, unlike Unity, where a frame's time is
		/// the real time it took.
		/// </summary>
		public const float Step = 1f / 60f;
		public static bool Quit;

		static readonly List<GameObject> live = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly List<(MonoBehaviour owner, string method, float due, float rate)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static int building;
		static string pendingScene;
		internal static string activeScene = "";
		internal static List<Touch> touches = new List<Touch>(), nextTouches = new List<Touch>();
		internal static List<KeyCode> keys = new List<KeyCode>(), nextKeys = new List<KeyCode>();

		public static IEnumerable<GameObject> Objects { get { return live.ToArray(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

		public static void Touch(Vector2 screenPosition) { nextTouches.Add(new Touch { position = screenPosition, phase = TouchPhase.Began }); }

		public static void Key(KeyCode key) { nextKeys.Add(key); }

		public static GameObject MakeAsset(GameObject root)
		{
			foreach (GameObject go in Tree(root))
			{
				go.isAsset = true;
				live.Remove(go);
			}
			return root;
		}

		public static void Reset()
		{
			foreach (GameObject go in live) go.destroyed = true;
			live.Clear();
			loaded.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			touches.Clear();
			nextTouches.Clear();
			keys.Clear();
			nextKeys.Clear();
			pendingScene = null;
			activeScene = "";
			Quit = false;
			Time.Reset();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Step); i > 0 && !Quit; i--)
				Frame();
		}

		public static void Frame()
		{
			Time.Advance(Step);
			touches = nextTouches;
			nextTouches = new List<Touch>();
			keys = nextKeys;
			nextKeys = new List<KeyCode>();

			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.awoken && !mb.started && mb.enabled && mb.Alive && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			if (Time.timeScale > 0f)
			{
				// FixedUpdate and the physics step run once per frame with that frame's deltaTime,
				// unlike Unity, which runs them zero or more times per frame at its own fixed
				// timestep.
				Each("FixedUpdate");
				Physics.Simulate(Time.deltaTime);
			}
			Each("Update");
			RunInvokes();
			foreach (Coroutine c in coroutines.ToArray())
			{
				// Coroutines move one step every frame and the yielded value is never read, so a
				// WaitForSeconds waits a single frame here, unlike Unity, which waits out the
				// time.
				if (!c.owner.Alive || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
				else if (!Advance(c)) coroutines.Remove(c);
			}
			GUI.lastLabel = null;
			Each("OnGUI");
			foreach (var d in destroys.ToArray())
			{
				if (d.due <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
			}
			if (pendingScene != null) LoadNow();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && mb.Alive && mb.gameObject.activeInHierarchy)
					Call(mb, method, null);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in live)
				foreach (Component c in go.components)
					if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		internal static void Register(GameObject go) { live.Add(go); }

		internal static List<GameObject> Tree(GameObject root)
		{
			var list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].transform.children) list.Add(child.gameObject);
			return list;
		}

		static bool Awakes(GameObject go) { return building == 0 && !go.isAsset && live.Contains(go) && go.activeInHierarchy; }

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && Awakes(c.gameObject)) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.enabled && mb.Alive && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
		}

		static void WakeAll(IEnumerable<GameObject> objects)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.Alive && go.activeInHierarchy) Wake(mb);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (building > 0 || go.isAsset || !live.Contains(go)) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !mb.Alive) continue;
				if (nowActive) Wake(mb);
				else if (mb.enabled) Call(mb, "OnDisable", null);
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			List<GameObject> tree = Tree(source);
			var map = new Dictionary<Object, Object>();
			var copies = new List<GameObject>();
			foreach (GameObject go in tree)
			{
				var copy = new GameObject(true) { name = go.name, tag = go.tag };
				copy.SetActiveRaw(go.activeSelf);
				map[go] = copy;
				copies.Add(copy);
				foreach (Component c in go.components)
				{
					var cc = (Component)c.CloneRaw();
					cc.gameObject = copy;
					if (cc is MonoBehaviour mb) mb.awoken = mb.started = false;
					copy.components.Add(cc);
					map[c] = cc;
				}
				copy.transform = (Transform)map[go.transform];
			}
			foreach (GameObject copy in copies)
			{
				foreach (Component c in copy.components)
				{
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(c, Remap(f.GetValue(c), map));
				}
			}
			GameObject root = copies[0];
			root.transform.SetParentRaw(null);
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			live.AddRange(copies);
			if (Awakes(root)) WakeAll(copies);
			return map[original];
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if ((object)obj != null) destroys.Add((obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (GameObject g in Tree(go))
				{
					g.destroyed = true;
					live.Remove(g);
				}
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		internal static void LoadScene(string name) { pendingScene = name; }

		static void LoadNow()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in live.ToArray())
			{
				if (!go.transform.root.gameObject.dontDestroy)
				{
					go.destroyed = true;
					live.Remove(go);
				}
			}
			activeScene = name;
			int first = live.Count;
			building++;
			try { scenes[name](); }
			finally { building--; }
			WakeAll(live.Skip(first));
		}

		internal static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out GameObject asset)) return asset;
			if (!prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
			building++;
			try { asset = MakeAsset(build()); }
			finally { building--; }
			loaded[path] = asset;
			return asset;
		}

		internal static void Message(GameObject go, string method, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.Alive) Call(mb, method, arg);
		}

		internal static void Call(MonoBehaviour mb, string method, object arg)
		{
			Type type = mb.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo info))
				methods[(type, method)] = info = MonoBehaviour.FindMethod(type, method);
			if (info == null) return;
			try
			{
				ParameterInfo[] ps = info.GetParameters();
				info.Invoke(mb, ps.Length == 0 ? null : new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType) });
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				string frame = new System.Diagnostics.StackTrace(inner, false).GetFrame(0)?.GetMethod()?.Name;
				Debug.LogError(inner.GetType().Name + ": " + inner.Message + " (in " + type.Name + "." + method + ", at " + frame + ")");
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
		{
			invokes.Add((mb, method, Time.time + delay, rate));
		}

		static void RunInvokes()
		{
			while (true)
			{
				int next = -1;
				for (int i = 0; i < invokes.Count; i++)
					if (invokes[i].due <= Time.time && (next < 0 || invokes[i].due < invokes[next].due)) next = i;
				if (next < 0) return;
				var inv = invokes[next];
				invokes.RemoveAt(next);
				if (!inv.owner.Alive) continue;
				if (inv.rate > 0f) invokes.Add((inv.owner, inv.method, inv.due + inv.rate, inv.rate));
				Call(inv.owner, inv.method, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			var c = new Coroutine { routine = routine, owner = mb };
			if (Advance(c)) coroutines.Add(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			coroutines.RemoveAll(c => c.owner == mb);
		}

		static bool Advance(Coroutine c)
		{
			try { return c.routine.MoveNext(); }
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (in coroutine of " + c.owner.GetType().Name + ")");
				return false;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float time;
		public static float realtimeSinceStartup;
		public static float timeScale = 1f;

		internal static void Advance(float step)
		{
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
			// realtimeSinceStartup grows by the fixed step each frame rather than by wall-clock
			// time as in Unity, so timers based on it, such as the interstitial's one-second load,
			// follow the simulated frames.
			realtimeSinceStartup += step;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
			timeScale = 1f;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>
	/// Only Escape is defined here, unlike Unity's full KeyCode list.
	/// </summary>
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static int touchCount { get { return Engine.touches.Count; } }

		public static Touch GetTouch(int index) { return Engine.touches[index]; }

		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }

		public static Vector3 mousePosition { get { return touchCount > 0 ? (Vector3)Engine.touches[0].position : Vector3.zero; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.Load(path); }
	}

	public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Always reports Android, unlike Unity, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate;

		/// <summary>
		/// Only logs the address, where Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		/// <summary>
		/// Sends OnApplicationQuit and sets Engine.Quit, which stops Run and the host loop. Unlike
		/// Unity's player, the process is not ended here.
		/// </summary>
		public static void Quit()
		{
			foreach (GameObject go in Engine.Objects)
				Engine.Message(go, "OnApplicationQuit", null);
			Engine.Quit = true;
		}
	}

	public static class Debug
	{
		public static readonly List<string> errors = new List<string>();

		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }

		public static void LogError(object message)
		{
			errors.Add(message?.ToString());
			Console.WriteLine("Error: " + message);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
