// Stand-in for the Unity engine: a plain replacement with only what the scripts in src/ and the Player use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// a destroyed object, or a component of one, equals null
		static bool Gone (Object obj) {
			return obj is null || obj.destroyed || obj is Component component && component.gameObject.destroyed;
		}

		public static bool operator == (Object a, Object b) {
			return Gone (a) ? Gone (b) : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			// Unity destroys objects at the end of the frame. Here Destroy takes effect at once
			// and removes the object and all its children from the scene.
			return !(a == b);
		}

		public static Object Instantiate (Object original) {
			var copy = ((GameObject)original).Copy ();
			copy.name += "(Clone)";
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var copy = (GameObject)Instantiate (original);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static void Destroy (Object obj) {
			if (obj is GameObject gameObject)
				foreach (var part in gameObject.Tree ()) {
					part.destroyed = true;
					GameObject.scene.Remove (part);
				}
		}
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject> ();
		List<Component> components = new List<Component> ();
		public string tag;
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new() {
			return (T)Add (new T ());
		}

		Component Add (Component component) {
			component.gameObject = this;
			components.Add (component);
			if (component is MonoBehaviour)
				Application.Call (component, "Awake");
			return component;
		}

		public static GameObject Find (string name) {
			return scene.FirstOrDefault (g => g.activeSelf && g.name == name);
		}

		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return scene.Where (g => g.activeSelf && g.tag == tag).ToArray ();
		}

		internal IEnumerable<GameObject> Tree () {
			return transform.children.SelectMany (child => child.gameObject.Tree ()).Prepend (this);
		}

		internal IEnumerable<MonoBehaviour> Scripts () {
			return components.OfType<MonoBehaviour> ();
		}

		internal GameObject Copy () {
			var copy = (GameObject)MemberwiseClone ();
			copy.components = new List<Component> ();
			scene.Add (copy);
			foreach (var component in components) {
				var part = copy.Add (component.Clone ());
				if (part is Transform transform) {
					copy.transform = transform;
					transform.children = new List<Transform> ();
					foreach (var child in this.transform.children)
						child.gameObject.Copy ().transform.SetParent (transform);
				}
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}

		internal Component Clone () {
			return (Component)MemberwiseClone ();
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			Application.Run (this, routine);
		}

		public void StartCoroutine (string methodName) {
			StartCoroutine ((IEnumerator)Application.Call (this, methodName));
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Quaternion rotation;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition {
			set { position = value; }
		}

		public Quaternion localRotation {
			get { return rotation; }
		}

		public void Rotate (Vector3 eulers) {
			var angles = rotation.eulerAngles;
			rotation.eulerAngles = new Vector3 (angles.x + eulers.x, angles.y + eulers.y, angles.z + eulers.z);
		}

		// turns about the vertical line through point: only Vector3.up is used as the axis
		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			double radians = angle * Math.PI / 180;
			float cos = (float)Math.Cos (radians), sin = (float)Math.Sin (radians);
			float x = position.x - point.x, z = position.z - point.z;
			position = new Vector3 (point.x + x * cos + z * sin, position.y, point.z - x * sin + z * cos);
			Rotate (new Vector3 (0, angle, 0));
		}

		/// <summary>
		/// Unlike Unity, this does not detach the transform from its old parent or keep its world
		/// position. It only appends it to the new parent's children.
		/// </summary>
		public void SetParent (Transform parent) {
			parent.children.Add (this);
		}

		public Transform Find (string name) {
			return children.FirstOrDefault (child => child.gameObject.name == name);
		}
	}

	public class RectTransform : Component {
		public Vector2 sizeDelta;
	}

	public class Material {
		public Color color;
		public Dictionary<string, float> floats = new Dictionary<string, float> ();

		public void SetColor (string name, Color value) {
			color = value;
		}

		public void SetFloat (string name, float value) {
			floats [name] = value;
		}
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class Sprite {
		public Bounds bounds;
	}

	public struct Bounds {
		public Vector3 size;
	}

	public class BoxCollider : Component {
		public bool enabled = true;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			// Unity finds the enabled camera tagged MainCamera. This looks up the active object
			// named "Main Camera" and fails if there is none.
			get { return GameObject.Find ("Main Camera").GetComponent<Camera> (); }
		}

		public Ray ScreenPointToRay (Vector3 point) {
			float unit = 2 * orthographicSize / Screen.height;
			var eye = transform.position;
			return new Ray { origin = new Vector3 (eye.x + (point.x - Screen.width / 2f) * unit, eye.y + (point.y - Screen.height / 2f) * unit, eye.z) };
		}
	}

	public struct Ray {
		public Vector3 origin;
	}

	public struct RaycastHit {
		public Transform transform;
	}

	public static class Physics {
		/// <summary>
		/// This is not a physics cast: it tests only whether the point's x and y fall inside an
		/// active, enabled collider's localScale box, and the lowest z wins.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit { transform = GameObject.scene.Where (g => g.activeSelf && g.GetComponent<BoxCollider> ()?.enabled == true
				&& Math.Abs (ray.origin.x - g.transform.position.x) <= g.transform.localScale.x / 2
				&& Math.Abs (ray.origin.y - g.transform.position.y) <= g.transform.localScale.y / 2)
				.OrderBy (g => g.transform.position.z).FirstOrDefault ()?.transform };
			return hit.transform != null;
		}
	}

	public static class Application {
		public static Action<string> build; // the host: builds the named scene
		static string level;
		static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)> ();

		public static void LoadLevel (string name) {
			level = name;
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("OpenURL " + url);
		}

		internal static object Call (Component script, string method) {
			try {
				return script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (script, BindingFlags.DoNotWrapExceptions, null, null, null);
			} catch (Exception e) {
				Console.Error.WriteLine (e);
				return null;
			}
		}

		internal static void Run (MonoBehaviour owner, IEnumerator routine) {
			routines.Add ((owner, routine));
			Step ((owner, routine));
		}

		static void Step ((MonoBehaviour owner, IEnumerator routine) running) {
			bool more = false;
			try {
				more = running.routine.MoveNext ();
			} catch (Exception e) {
				Console.Error.WriteLine (e);
			}
			if (!more)
				routines.Remove (running);
		}

		// one frame: Start, Update, then the coroutines that are due; a loaded level replaces the scene at its end
		public static void Frame () {
			Time.time += Time.deltaTime;
			var due = routines.ToList ();
			var scripts = GameObject.scene.Where (g => g.activeSelf).SelectMany (g => g.Scripts ()).ToList ();
			foreach (var script in scripts)
				if (!script.started && !script.gameObject.destroyed) {
					script.started = true;
					Call (script, "Start");
				}
			foreach (var script in scripts)
				if (!script.gameObject.destroyed)
					Call (script, "Update");
			foreach (var running in due)
				if (running.owner.gameObject.destroyed)
					routines.Remove (running);
				else if (!(running.routine.Current is WaitForSeconds wait && Time.time < wait.until)) {
					(running.routine.Current as WWW)?.download.Wait ();
					Step (running);
				}
			Input.mouseDown = Input.mouseUp = Input.escape = false;
			if (level != null) {
				string name = level;
				level = null;
				foreach (var gameObject in GameObject.scene.ToList ())
					Object.Destroy (gameObject);
				build (name);
			}
		}
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp, escape; // set by the host for one frame

		/// <summary>
		/// The button argument is ignored, and so is the key in GetKeyDown; Unity checks the given
		/// one.
		/// </summary>
		public static bool GetMouseButtonDown (int button) {
			return mouseDown;
		}

		public static bool GetMouseButtonUp (int button) {
			return mouseUp;
		}

		public static bool GetKeyDown (KeyCode key) {
			return escape;
		}
	}

	public enum KeyCode { Escape = 27 }

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Screen {
		public static int width = 1280, height = 720;
		public static ScreenOrientation orientation;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true;
	}

	public static class Time {
		public static float deltaTime = 1f / 64, time;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Resources {
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

		// the host registers a prefab: it leaves the scene
		public static void Add (string path, GameObject prefab) {
			prefabs [path] = prefab;
			foreach (var part in prefab.Tree ())
				GameObject.scene.Remove (part);
		}

		/// <summary>
		/// An unknown path creates and registers an empty object, where Unity returns null.
		/// </summary>
		public static Object Load (string path) {
			if (!prefabs.TryGetValue (path, out var prefab))
				Add (path, prefab = new GameObject (path.Substring (path.LastIndexOf ('/') + 1)));
			return prefab;
		}
	}

	public static class PlayerPrefs {
		const string file = "PlayerPrefs.json";
		static Dictionary<string, string> values = File.Exists (file) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)) : new Dictionary<string, string> ();

		public static string GetString (string key) {
			return values.GetValueOrDefault (key, "");
		}

		public static void SetString (string key, string value) {
			values [key] = value;
		}

		public static void Save () {
			File.WriteAllText (file, JsonSerializer.Serialize (values));
		}
	}

	public class WaitForSeconds {
		internal float until;

		public WaitForSeconds (float seconds) {
			until = Time.time + seconds;
		}
	}

	public class WWW {
		static HttpClient http = new HttpClient ();
		internal Task download;
		public string text = "", error;

		public WWW (string url) {
			download = Task.Run (async () => {
				try {
					text = await http.GetStringAsync (url);
				} catch (Exception e) {
					error = e.Message;
				}
			});
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0);
		}
	}

	public struct Vector3 {
		public static readonly Vector3 zero = new Vector3 (0, 0, 0), up = new Vector3 (0, 1, 0);
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		Vector3 angles;

		public Vector3 eulerAngles {
			get { return angles; }
			set { angles = new Vector3 (Wrap (value.x), Wrap (value.y), Wrap (value.z)); }
		}

		static float Wrap (float angle) {
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}
	}

	public struct Color {
		public static readonly Color blue = new Color (0, 0, 1, 1);
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
}
