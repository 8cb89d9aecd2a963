// Stands in for the Unity engine: the host side (frame loop, levels, prefabs, reset) and Time, Input, Screen, Application, Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal class Coroutine {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float resumeAt;
			public int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool inFrame;
		static int frameCount;
		static double clock;
		internal static string levelToLoad;

		/// <summary>The level the host loaded last.</summary>
		public static string level { get; private set; }
		/// <summary>Set by Application.Quit, for the host to end its loop.</summary>
		public static bool quit { get; internal set; }

		public static void AddLevel(string name, Action build) { levels[name] = build; }

		public static void AddPrefab(string path, GameObject prefab) {
			foreach (Transform t in prefab.GetComponentsInChildren<Transform>()) {
				t.gameObject.asset = true;
				objects.Remove(t.gameObject);
			}
			prefabs[path] = prefab;
		}

		public static void LoadLevel(string name) {
			foreach (GameObject go in objects.ToList()) {
				DestroyNow(go);
			}
			coroutines.Clear();
			destroys.Clear();
			Physics.Clear();
			level = name;
			levels[name]();
		}

		/// <summary>Steps one frame of deltaTime seconds, in the engine's order.</summary>
		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time = (float)clock;
			Input.NextFrame();
			inFrame = true;
			foreach (MonoBehaviour b in behaviours.ToList()) {
				AwakeNow(b);
			}
			foreach (AudioSource a in Components<AudioSource>()) {
				AwakeNow(a);
			}
			foreach (MonoBehaviour b in behaviours.ToList()) {
				if (b.awoken && !b.started && b.enabled && !b.destroyed && b.gameObject.live) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
			// FixedUpdate runs exactly once per Step, before Physics.Step, whereas Unity runs it
			// on its own fixed timestep, zero or several times per rendered frame.
			Message("FixedUpdate");
			Physics.Step(deltaTime);
			Message("Update");
			foreach (Coroutine c in coroutines.ToList()) {
				if (c.frame < frameCount && Time.time >= c.resumeAt) {
					Resume(c);
				}
			}
			foreach (Animation a in Components<Animation>()) {
				a.Advance(deltaTime);
			}
			foreach (AudioSource a in Components<AudioSource>()) {
				a.Advance(deltaTime);
			}
			Message("LateUpdate");
			foreach (var d in destroys.ToList()) {
				if (Time.time >= d.Value - 1e-4f) {
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			inFrame = false;
			behaviours.RemoveAll(b => b.destroyed);
			clock += deltaTime;
			frameCount++;
			if (levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				LoadLevel(name);
			}
		}

		/// <summary>Clears every object, time, input, prefab and level for a new run.</summary>
		public static void Reset() {
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			destroys.Clear();
			levels.Clear();
			prefabs.Clear();
			Physics.Clear();
			Input.Clear();
			clock = 0;
			frameCount = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			level = null;
			levelToLoad = null;
			quit = false;
			Screen.width = 1024;
			Screen.height = 768;
			Random.rng = new System.Random(1);
		}

		internal static IEnumerable<T> Components<T>() where T : Component {
			return objects.ToList().Where(o => o.live).SelectMany(o => o.components.OfType<T>().ToList()).Where(c => !c.destroyed);
		}

		static void Message(string name) {
			foreach (MonoBehaviour b in behaviours.ToList()) {
				if (b.started && b.enabled && !b.destroyed && b.gameObject.live) {
					Call(b, name, null);
				}
			}
		}

		internal static void AwakeNow(Behaviour b) {
			if (inFrame && !b.awoken && !b.destroyed && b.gameObject.live) {
				b.awoken = true;
				b.Wake();
			}
		}

		internal static void Send(GameObject go, string name, object arg) {
			if (!go.live) {
				return;
			}
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) {
				if (!b.destroyed) {
					Call(b, name, arg);
				}
			}
		}

		internal static void Call(MonoBehaviour b, string name, object arg) {
			Type type = b.GetType();
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				}
				methods[key] = m;
			}
			if (m == null) {
				return;
			}
			try {
				m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void Resume(Coroutine c) {
			if (!c.owner || !c.owner.gameObject) {
				coroutines.Remove(c);
				return;
			}
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Console.Error.WriteLine(e);
				more = false;
			}
			if (!more) {
				coroutines.Remove(c);
				return;
			}
			var wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = Time.time + (wait != null ? wait.seconds : 0);
			c.frame = frameCount;
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) {
				return;
			}
			var go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform) {
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
				go.transform.parent = null;
				objects.Remove(go);
			} else {
				var c = (Component)obj;
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		internal static Type TypeNamed(string name) {
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name)).First(t => t != null);
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input {
		static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>(), next = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition { get; set; }

		/// <summary>Host side: the buttons held from the next frame on.</summary>
		public static void SetButtons(params string[] buttons) { next = new HashSet<string>(buttons); }
		/// <summary>Host side: an axis value from the next frame on.</summary>
		public static void SetAxis(string axis, float value) { axes[axis] = value; }

		internal static void NextFrame() {
			before = held;
			held = new HashSet<string>(next);
		}
		internal static void Clear() {
			held.Clear();
			before.Clear();
			next.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}

		/// <summary>
		/// A button that was never set gives false here, while Unity throws for a button that is
		/// missing from its input settings. GetAxisRaw likewise gives 0 for an unknown axis.
		/// </summary>
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return held.Contains(name) && !before.Contains(name); }
		public static bool GetButtonUp(string name) { return !held.Contains(name) && before.Contains(name); }
		public static float GetAxisRaw(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1024 by 768 unless code assigns them, whereas Unity reports the real window
		/// size.
		/// </summary>
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
	}

	public static class Application {
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Resources {
		/// <summary>
		/// A path with no registered prefab gets a new, empty GameObject named after the text after
		/// the last slash, which is registered and then returned. Unity returns null for a missing
		/// resource.
		/// </summary>
		public static Object Load(string path) {
			GameObject prefab;
			if (!Engine.prefabs.TryGetValue(path, out prefab)) {
				prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				Engine.AddPrefab(path, prefab);
			}
			return prefab;
		}
	}
}
