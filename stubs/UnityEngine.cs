// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members the scripts call, plus PlayerLoop, which does the engine's frames without a window.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// This is empty here. In Unity it keeps the object across scene loads, whereas
		/// PlayerLoop.Reset here drops every object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
		}

		public static T FindObjectOfType<T>() {
			return GameObject.all.Where(go => go.activeSelf).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name;
		public Transform transform = new Transform();
		public bool activeSelf { get; private set; }

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			all.Add(this);
		}

		/// <summary>
		/// Only Awake runs here. Unity also calls OnEnable right after Awake on an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>
		/// Only the flag changes here. Unity also calls OnEnable or OnDisable and deactivates the
		/// children.
		/// </summary>
		public void SetActive(bool value) {
			activeSelf = value;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal void Call(string method) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}

		public void StartCoroutine(IEnumerator routine) {
			PlayerLoop.Resume(routine);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	/// <summary>
	/// Runs game time in fixed 0.02 s frames without sleeping: physics, then Start and Update of the
	/// active behaviours, then the coroutines that are due.
	/// </summary>
	public static class PlayerLoop {
		public const float step = 0.02f;
		static float time;
		static List<KeyValuePair<float, IEnumerator>> coroutines = new List<KeyValuePair<float, IEnumerator>>();

		public static void Run(float seconds) {
			for (int frame = (int)Math.Round(seconds / step); frame > 0; frame--) {
				time += step;
				GameObject[] active = GameObject.all.Where(go => go.activeSelf).ToArray();
				foreach (Rigidbody2D body in active.SelectMany(go => go.components.OfType<Rigidbody2D>())) {
					body.Step(step);
				}
				foreach (MonoBehaviour behaviour in active.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray()) {
					if (!behaviour.started) {
						behaviour.started = true;
						behaviour.Call("Start");
					}
					behaviour.Call("Update");
				}
				foreach (var due in coroutines.Where(c => c.Key <= time).ToArray()) {
					coroutines.Remove(due);
					Resume(due.Value);
				}
			}
		}

		/// <summary>Runs a coroutine to its next yield; it goes on after its WaitForSeconds, or next frame.</summary>
		internal static void Resume(IEnumerator routine) {
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				coroutines.Add(new KeyValuePair<float, IEnumerator>(time + (wait == null ? 0 : wait.seconds), routine));
			}
		}

		/// <summary>Unloads every object and coroutine, for a new scene, calling the behaviours' OnDestroy.</summary>
		public static void Reset() {
			foreach (MonoBehaviour behaviour in GameObject.all.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray()) {
				behaviour.Call("OnDestroy");
			}
			GameObject.all.Clear();
			coroutines.Clear();
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform {
		public Quaternion rotation;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		/// <summary>
		/// The angle is stored as given, so z can fall outside 0 to 360. Unity's eulerAngles always
		/// returns values between 0 and 360.
		/// </summary>
		public Vector3 eulerAngles;

		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { eulerAngles = euler };
		}
	}

	/// <summary>Box2D's angular motion for a body of unit inertia: damping by drag, then sleep below 2°/s.</summary>
	public class Rigidbody2D : Component {
		public float angularVelocity;
		public float angularDrag;

		public void AddTorque(float torque) {
			angularVelocity += torque;
		}

		internal void Step(float dt) {
			angularVelocity *= 1f / (1f + dt * angularDrag);
			if (Mathf.Abs(angularVelocity) < 2f) {
				angularVelocity = 0f;
			}
			Transform transform = gameObject.transform;
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, transform.rotation.eulerAngles.z + angularVelocity * dt));
		}
	}

	public class AudioSource : Component {
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class Sprite : Object {
	}

	public static class Mathf {
		public static float Abs(float f) {
			return Math.Abs(f);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		/// <summary>
		/// NextDouble never returns 1, whereas Unity's Random.value can return both 0 and 1.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine(message);
		}

		public static void LogError(object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>Integer prefs, kept as key=value lines in PlayerPrefs.txt in the working directory.</summary>
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, int> prefs;

		static Dictionary<string, int> Prefs {
			get {
				if (prefs == null) {
					prefs = File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(kv => kv[0].Trim(), kv => int.Parse(kv[1])) : new Dictionary<string, int>();
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Prefs[key] = value;
		}

		public static void Save() {
			File.WriteAllLines(path, Prefs.Select(kv => kv.Key + "=" + kv.Value));
		}

		public static void DeleteAll() {
			Prefs.Clear();
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static event Action quitting;

		/// <summary>
		/// Only the quitting event fires here. Unity also shuts the player down.
		/// </summary>
		public static void Quit() {
			quitting?.Invoke();
		}
	}

	public class ContextMenu : Attribute {
		public ContextMenu(string itemName) {
		}
	}

	public class SerializeField : Attribute {
	}
}

namespace UnityEngine.UI {
	/// <summary>A change of isOn raises onValueChanged, as a scene's On Value Changed would.</summary>
	public class Toggle : Component {
		bool on = true;
		public Action<bool> onValueChanged;

		public bool isOn {
			get { return on; }
			set {
				if (on != value) {
					on = value;
					onValueChanged?.Invoke(value);
				}
			}
		}
	}

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Sprite sprite;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static string loadedScene;

		/// <summary>
		/// This only records the name. Unity unloads the current scene's objects and loads the new
		/// scene.
		/// </summary>
		public static void LoadScene(string sceneName) {
			loadedScene = sceneName;
			Debug.Log("Loading scene " + sceneName);
		}
	}
}
