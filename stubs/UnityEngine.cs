// Stand-in for the Unity engine: only the members the game's scripts call, plus Engine, through
// which a host program does Unity's part (scenes, frames, key presses, prefabs).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {

	public class Object {
		public string name;

		/// <summary>
		/// Copies only public instance fields and gives each copy fresh events, unlike Unity, which
		/// copies serialized fields, private ones marked for serialization included.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Transform parent = null) {
			var map = new Dictionary<object, object>();
			GameObject go = Copy(original, map);
			foreach (var pair in map) {
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
					object v = f.GetValue(pair.Key);
					f.SetValue(pair.Value, v != null && map.TryGetValue(v, out object m) ? m : v);
				}
			}
			go.transform.parent = parent;
			Engine.Wake(go);
			return go;
		}

		/// <summary>
		/// Rotation is ignored here; Unity applies it to the copy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject go = Instantiate(original);
			go.transform.position = position;
			return go;
		}

		static GameObject Copy(GameObject src, Dictionary<object, object> map) {
			var go = new GameObject(src.name) { active = src.active };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.position = src.transform.position;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType());
				nc.gameObject = go;
				go.components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children) {
				Copy(child.gameObject, map).transform.parent = go.transform;
			}
			return go;
		}

		/// <summary>Removed at the end of the frame, or after t seconds of game time.</summary>
		public static void Destroy(GameObject obj, float t = 0) {
			Engine.timed.Add((obj, t));
		}

		public static T FindObjectOfType<T>() where T : class {
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.activeInHierarchy && go.GetComponent<T>() != null) return go.GetComponent<T>();
			}
			return null;
		}
	}

	public class GameObject : Object {
		internal bool active = true;
		internal bool destroyed;
		internal bool asset;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name = "GameObject") {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
			if (value) Engine.Wake(this);
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T t) return t;
			}
			return null;
		}

		/// <summary>
		/// The new script's Awake waits for the next wake pass here, while Unity calls Awake inside
		/// AddComponent on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component {
		Transform _parent;
		public Vector3 position;
		public List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return _parent; }
			set {
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				//a child of a prefab is no part of the scene
				if (value != null && !Engine.objects.Contains(value.gameObject)) Engine.objects.Remove(gameObject);
			}
		}

		public void Translate(Vector3 v) { position = position + v; }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void print(object message) { Debug.Log(message); }

		/// <summary>Calls Awake, Start or Update where this script or a base script declares it.</summary>
		internal void Call(string method) {
			if (!methods.TryGetValue((GetType(), method), out MethodInfo m)) {
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(GetType(), method)] = m;
			}
			m?.Invoke(this, null);
		}
	}

	/// <summary>The host's side of the engine: scenes, frames, prefabs and key presses.</summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(GameObject go, float t)> timed = new List<(GameObject, float)>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static string pendingScene;
		static bool building;
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

		/// <summary>Takes an object and its children out of the scene, so it serves only as a prefab.</summary>
		public static GameObject Asset(GameObject go) {
			go.asset = true;
			objects.Remove(go);
			foreach (Transform c in go.transform.children) Asset(c.gameObject);
			return go;
		}

		public static void Press(KeyCode key) { keys.Add(key); }

		internal static void Wake(GameObject go) {
			if (building || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour b && !b.awoken && go.activeInHierarchy) {
					b.awoken = true;
					b.Call("Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		/// <summary>Runs one frame of the given length in real seconds.</summary>
		public static void Frame(float seconds = 0.1f) {
			Time.deltaTime = seconds * Time.timeScale;
			var live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null) Wake(go);
				if (go.activeInHierarchy) {
					foreach (Component c in go.components) {
						if (c is MonoBehaviour b) live.Add(b);
					}
				}
			}
			foreach (MonoBehaviour b in live) {
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					b.Call("Start");
				}
			}
			foreach (MonoBehaviour b in live) {
				if (b.gameObject.activeInHierarchy) b.Call("Update");
			}
			for (int i = 0; i < timed.Count; i++) {
				timed[i] = (timed[i].go, timed[i].t - Time.deltaTime);
			}
			foreach (var d in timed.ToArray()) {
				if (d.t <= 0) {
					timed.Remove(d);
					Remove(d.go);
				}
			}
			if (pendingScene != null) {
				foreach (GameObject go in objects.ToArray()) Remove(go);
				timed.Clear();
				building = true;
				Action build = scenes[pendingScene];
				pendingScene = null;
				build();
				building = false;
				foreach (GameObject go in objects.ToArray()) {
					if (go.transform.parent == null) Wake(go);
				}
			}
			keys.Clear();
		}

		static void Remove(GameObject go) {
			go.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
			foreach (Transform c in go.transform.children.ToArray()) Remove(c.gameObject);
		}
	}

	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// Writable here; in Unity it is read-only.
		/// </summary>
		public static float deltaTime;
	}

	public enum KeyCode { W, Z }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
	}

	public static class Random {
		static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		public static int Range(int min, int max) { return random.Next(min, max); }
		/// <summary>
		/// Stays below max here when max &gt; min, while Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Resources {
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static void Add(string path, Object asset) { assets[path] = asset; }
		public static T Load<T>(string path) where T : Object {
			return assets.TryGetValue(path, out Object o) ? o as T : null;
		}
	}

	public class Texture : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("♪ " + clip.name); }
	}

	public class Animator : Component {
		public string lastTrigger;
		/// <summary>
		/// Only records the last trigger; no animation states run, unlike Unity's Animator.
		/// </summary>
		public void SetTrigger(string name) { lastTrigger = name; }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 operator *(Vector3 v, float k) { return new Vector3(v.x * k, v.y * k, v.z * k); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public static class Mathf {
		public static int Abs(int value) { return Math.Abs(value); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>
	/// Writable here; in Unity this property is read-only.
	/// </summary>
	public static class Application {
		public static string persistentDataPath = ".";
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>Done at the end of the frame: every object is destroyed, then the scene is built.</summary>
		public static void LoadScene(string name) { Engine.pendingScene = name; }
	}
}
