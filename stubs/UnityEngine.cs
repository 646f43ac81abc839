// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI), which is not here:
// a plain scene of GameObjects kept in memory and run frame by frame, with only the members that
// the game's scripts, the example and the tests call. It renders nothing and is not Unity.
// Beyond Unity's own surface it has the host's part: Engine.RunFrame runs one frame, and
// Input.PressKey / Input.PressMouseButton press for the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static AsyncOperation loading;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// One frame: Awake then Start for components not yet started, Update, due invokes and
		// coroutines, trigger messages, bodies; then a level load that was asked for a frame ago.
		public static void RunFrame (float seconds) {
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame ();
			List<Component> all = Live<Component> ();
			foreach (Component c in all)
				if (!c.awoken && c.Live) { c.awoken = true; Call (c, "Awake"); }
			foreach (Component c in all)
				if (!c.started && c.Live) { c.started = true; Call (c, "Start"); }
			foreach (Component c in all)
				if (c.started && c.Live) Call (c, "Update");
			foreach (Component c in all)
				if (c.Live) (c as MonoBehaviour)?.RunScheduled ();
			Triggers ();
			foreach (Rigidbody body in Live<Rigidbody> ())
				if (!body.constraints.HasFlag (RigidbodyConstraints.FreezePosition))
					body.transform.position += body.velocity * Time.deltaTime;
			if (loading != null) {
				if (loading.waited) Load (loading.level);
				else loading.waited = true;
			}
		}

		internal static List<T> Live<T> () {
			return objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<T> ().ToList ();
		}

		internal static void Load (int level) {
			foreach (GameObject o in objects) o.inScene = false;
			objects.Clear ();
			touching.Clear ();
			if (loading != null) loading.isDone = true;
			loading = null;
			Application.loadedLevel = level;
		}

		/// <summary>
		/// An exception thrown in Awake, Start or Update leaves RunFrame and ends the frame there.
		/// Unity instead logs it and goes on running the other scripts.
		/// </summary>
		internal static void Call (object target, string method) {
			target.GetType ().GetMethod (method, Methods, null, Type.EmptyTypes, null)?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// A message reaches each component of an active object that has a method of that name
		// taking the value or nothing; a broadcast goes on to the children.
		internal static void Send (GameObject go, string message, object value, SendMessageOptions options, bool children) {
			if (!Deliver (go, message, value, children) && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine ("SendMessage " + message + " has no receiver!");
		}

		static bool Deliver (GameObject go, string message, object value, bool children) {
			bool received = false;
			if (!go.activeInHierarchy) return false;
			foreach (Component c in go.components.ToArray ()) {
				MethodInfo method = c.GetType ().GetMethods (Methods).FirstOrDefault (m => m.Name == message && Accepts (m.GetParameters (), value));
				if (method == null) continue;
				method.Invoke (c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters ().Length == 0 ? null : new[] { value }, null);
				received = true;
			}
			if (children)
				foreach (Transform child in go.transform.children.ToArray ())
					received |= Deliver (child.gameObject, message, value, true);
			return received;
		}

		static bool Accepts (ParameterInfo[] parameters, object value) {
			if (parameters.Length == 0) return true;
			if (parameters.Length > 1) return false;
			Type type = parameters[0].ParameterType;
			return value == null ? !type.IsValueType : type.IsInstanceOfType (value);
		}

		static void Triggers () {
			List<Collider> colliders = Live<Collider> ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || !a.Live || !b.Live) continue;
					// Any two overlapping spheres, one of them a trigger, raise trigger messages
					// here. Unity sends them only when one of the pair also has a Rigidbody or
					// CharacterController.
					if (Vector3.Distance (a.transform.position, b.transform.position) > a.radius + b.radius) continue;
					now.Add ((a, b));
					if (!touching.Contains ((a, b))) Both (a, b, "OnTriggerEnter");
				}
			foreach ((Collider a, Collider b) in touching)
				if (!now.Contains ((a, b)) && a.Live && b.Live) Both (a, b, "OnTriggerExit");
			touching = now;
		}

		static void Both (Collider a, Collider b, string message) {
			Send (a.gameObject, message, b, SendMessageOptions.DontRequireReceiver, false);
			Send (b.gameObject, message, a, SendMessageOptions.DontRequireReceiver, false);
		}
	}

	public class Object {
		public string name;

		public static Object Instantiate (Object original) {
			GameObject source = (GameObject)original;
			// Only a GameObject can be copied here, and a component passed in throws
			// InvalidCastException. Unity copies that component's GameObject and returns the
			// copied component.
			GameObject copy = Clone (source);
			copy.name += "(Clone)";
			copy.transform.position = source.transform.position;
			return copy;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = (GameObject)Instantiate (original);
			// The rotation argument is ignored, unlike Unity, which gives the copy that rotation.
			copy.transform.position = position;
			return copy;
		}

		static GameObject Clone (GameObject source) {
			GameObject copy = new GameObject (source.name) { tag = source.tag };
			copy.activeSelf = source.activeSelf;
			copy.components = source.components.Select (c => c.Copy (copy)).ToList ();
			copy.transform = (Transform)copy.components[source.components.IndexOf (source.transform)];
			foreach (Transform child in source.transform.children) {
				Transform childCopy = Clone (child.gameObject).transform;
				childCopy.parentTransform = copy.transform;
				copy.transform.children.Add (childCopy);
			}
			return copy;
		}

		public static void Destroy (Object obj) {
			// Only components can be destroyed here, and they are removed at once. A GameObject
			// throws InvalidCastException, whereas Unity destroys it too and defers removal to the
			// end of the frame.
			Component c = (Component)obj;
			c.destroyed = true;
			c.gameObject.components.Remove (c);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		public bool activeSelf { get; internal set; } = true;
		internal List<Component> components = new List<Component> ();
		internal bool inScene = true;

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return inScene && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject gameObject { get { return this; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		/// <summary>
		/// No OnEnable or OnDisable is sent, unlike Unity.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }

		// A Transform added here (a RectTransform) takes the place of the object's own; add it first.
		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			if (c is Transform t) {
				components.Remove (transform);
				transform = t;
			}
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public Component GetComponent (Type type) { return components.FirstOrDefault (type.IsInstanceOfType); }

		public void SendMessage (string methodName) { Engine.Send (this, methodName, null, SendMessageOptions.RequireReceiver, false); }

		public void SendMessage (string methodName, object value) { Engine.Send (this, methodName, value, SendMessageOptions.RequireReceiver, false); }

		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag (tag).FirstOrDefault (); }

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.objects.Where (o => o.activeInHierarchy && o.tag == tag).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started, destroyed;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		internal bool Live { get { return !destroyed && gameObject.activeInHierarchy; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		public void SendMessage (string methodName) { gameObject.SendMessage (methodName); }

		public void BroadcastMessage (string methodName, SendMessageOptions options) {
			Engine.Send (gameObject, methodName, null, options, true);
		}

		internal virtual Component Copy (GameObject to) {
			Component c = (Component)MemberwiseClone ();
			c.gameObject = to;
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition, eulerAngles;
		public Vector3 localScale = Vector3.one;
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		// Positions add up along the parents; rotation and scale don't carry over to children.
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = world;
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 forward {
			get {
				double pitch = eulerAngles.x * Math.PI / 180, yaw = eulerAngles.y * Math.PI / 180;
				return new Vector3 ((float)(Math.Sin (yaw) * Math.Cos (pitch)), (float)-Math.Sin (pitch), (float)(Math.Cos (yaw) * Math.Cos (pitch)));
			}
		}

		internal override Component Copy (GameObject to) {
			Transform t = (Transform)base.Copy (to);
			t.parentTransform = null;
			t.children = new List<Transform> ();
			return t;
		}
	}

	public class RectTransform : Transform {
	}

	public class MonoBehaviour : Component {
		class Invocation {
			public string method;
			public float due, rate;
			public bool repeat;
		}
		List<Invocation> invokes = new List<Invocation> ();
		List<IEnumerator> coroutines = new List<IEnumerator> ();

		public static void print (object message) { Console.WriteLine (message); }

		public void Invoke (string methodName, float time) {
			invokes.Add (new Invocation { method = methodName, due = Time.time + time });
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			invokes.Add (new Invocation { method = methodName, due = Time.time + time, rate = repeatRate, repeat = true });
		}

		public void CancelInvoke (string methodName) { invokes.RemoveAll (i => i.method == methodName); }

		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) coroutines.Add (routine);
		}

		// Each due invoke runs at most once a frame, so a repeat rate of 0 or less never hangs.
		internal void RunScheduled () {
			foreach (Invocation i in invokes.ToArray ()) {
				if (!invokes.Contains (i) || i.due > Time.time || !Live) continue;
				if (!i.repeat) invokes.Remove (i);
				i.due = i.rate > 0 ? i.due + i.rate : Time.time;
				Engine.Call (this, i.method);
			}
			// A yielded IEnumerator or Coroutine only waits one frame here, unlike Unity, which
			// runs it as a nested coroutine and waits for it to finish.
			foreach (IEnumerator routine in coroutines.ToArray ()) {
				if (!Live) return;
				if (routine.Current is WaitForSeconds wait && wait.until > Time.time) continue;
				if (routine.Current is AsyncOperation operation && !operation.isDone) continue;
				if (!routine.MoveNext ()) coroutines.Remove (routine);
			}
		}

		internal override Component Copy (GameObject to) {
			MonoBehaviour m = (MonoBehaviour)base.Copy (to);
			m.invokes = new List<Invocation> ();
			m.coroutines = new List<IEnumerator> ();
			return m;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }

		public float magnitude { get { return (float)Math.Sqrt (Dot (this, this)); } }
		public Vector3 normalized { get { return this / magnitude; } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}

		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Input {
		public static Vector3 mousePosition;
		static HashSet<string> pressed = new HashSet<string> (), down = new HashSet<string> ();

		public static bool GetKeyDown (string name) { return down.Contains (name); }
		public static bool GetMouseButtonDown (int button) { return down.Contains ("mouse " + button); }

		// The host's part: a press shows in the next frame only.
		public static void PressKey (string name) { pressed.Add (name); }
		public static void PressMouseButton (int button) { pressed.Add ("mouse " + button); }

		internal static void NextFrame () {
			down = pressed;
			pressed = new HashSet<string> ();
		}
	}

	// A pinhole camera looking along +z from its position.
	public class Camera : Component {
		public static Camera main {
			get { return GameObject.FindGameObjectWithTag ("MainCamera")?.GetComponent<Camera> (); }
		}

		public Ray ScreenPointToRay (Vector3 position) {
			// The camera's rotation and field of view are ignored, unlike Unity. A depth of
			// Screen.height fixes the vertical view angle at 2 times atan(360/720), about 53
			// degrees at 1280x720.
			Vector3 direction = new Vector3 (position.x - Screen.width / 2f, position.y - Screen.height / 2f, Screen.height);
			return new Ray (transform.position, direction.normalized);
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public static class Physics {
		// The nearest sphere that the ray enters within maxDistance; one around the origin is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit ();
			Vector3 d = direction.normalized;
			bool hit = false;
			foreach (Collider c in Engine.Live<Collider> ()) {
				Vector3 toOrigin = origin - c.transform.position;
				float b = Vector3.Dot (toOrigin, d), outside = Vector3.Dot (toOrigin, toOrigin) - c.radius * c.radius;
				if (outside <= 0 || b * b < outside) continue;
				float distance = -b - (float)Math.Sqrt (b * b - outside);
				if (distance < 0 || distance > maxDistance) continue;
				maxDistance = distance;
				hitInfo.point = origin + d * distance;
				hit = true;
			}
			return hit;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius) {
			return Engine.Live<Collider> ().Where (c => Vector3.Distance (c.transform.position, position) <= radius + c.radius).ToArray ();
		}
	}

	// A sphere of radius around its transform's position.
	public class Collider : Component {
		public float radius = 0.5f;
		public bool isTrigger;
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePosition = 1, FreezeRotationX = 2, FreezeRotationY = 4, FreezeRotationZ = 8 }

	// No gravity or collisions: a body whose position isn't frozen moves by its velocity.
	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
		public Vector3 velocity;

		/// <summary>
		/// The force goes straight into velocity, with no mass or time step. Unity's default force
		/// mode divides by mass and scales by the physics step.
		/// </summary>
		public void AddForce (Vector3 force) { velocity += force; }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which saves them to disk
		/// between runs.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) {
			return prefs.TryGetValue (key, out object value) && value is int i ? i : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			return prefs.TryGetValue (key, out object value) && value is string s ? s : defaultValue;
		}

		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear (); }
	}

	// A load empties the scene; the host then builds the scene of loadedLevel.
	public static class Application {
		public static int loadedLevel;

		public static void LoadLevel (int index) { Engine.Load (index); }

		public static AsyncOperation LoadLevelAsync (int index) {
			return Engine.loading = new AsyncOperation { level = index };
		}
	}

	public class AsyncOperation {
		public bool isDone;
		internal int level;
		internal bool waited;
	}

	public class WaitForSeconds {
		internal float until;

		public WaitForSeconds (float seconds) { until = Time.time + seconds; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	public class Sprite : Object {
	}
}

namespace UnityEngine.UI {

	public class Text : MonoBehaviour {
		public string text = "";
	}

	public class Image : MonoBehaviour {
		public Sprite sprite;
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
	}
}
