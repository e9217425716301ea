// Stand-in for the Unity engine (UnityEngine), a plain replacement written for this project: GameObjects and
// components, Instantiate/Destroy, messages called by name, a fixed-step frame loop (Engine, driven by the host),
// input fed by the host, PlayerPrefs kept in a file. No rendering, sound or devices. Only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side of the engine: builds a scene, loads it, runs frames.
	public static class Engine
	{
		public static Action<string> Log = Console.WriteLine;
		internal static List<GameObject> all = new List<GameObject> ();
		internal static bool loading;
		static List<KeyValuePair<float, Object>> delayed = new List<KeyValuePair<float, Object>> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		// Forgets every object and starts building a new scene (no Awake/OnEnable until Load).
		public static void Reset ()
		{
			foreach (GameObject go in all)
				go.destroyed = true;
			all.Clear ();
			delayed.Clear ();
			Physics.contacts.Clear ();
			Input.touchList.Clear ();
			Input.keys.Clear ();
			GUI.labels.Clear ();
			GUI.click = null;
			Time.time = 0;
			PlayerPrefs.loaded = null;
			loading = true;
		}

		// Ends building: Awake, then OnEnable, for every active object, as when Unity loads a scene.
		public static void Load ()
		{
			loading = false;
			foreach (GameObject go in Roots ().ToList ())
				if (go.activeSelf)
					Activate (go, true);
		}

		public static IEnumerable<GameObject> Roots ()
		{
			return all.Where (g => g.transform.parent == null && !g.isPrefab && !g.destroyed);
		}

		public static void Run (float seconds)
		{
			for (int i = (int)Math.Round (seconds / Time.deltaTime); i > 0; i--)
				Step ();
		}

		public static void Step ()
		{
			List<MonoBehaviour> live = Live<MonoBehaviour> ().ToList ();
			foreach (MonoBehaviour b in live)
				if (!b.started && b.isActiveAndEnabled) {
					b.started = true;
					Send (b, "Start");
				}
			Phase (live, "FixedUpdate");
			Physics.Step ();
			Phase (live, "Update");
			foreach (MonoBehaviour b in live)
				if (b.started && b.isActiveAndEnabled)
					b.StepCoroutines ();
			Phase (live, "LateUpdate");
			GUI.labels.Clear ();
			Phase (live, "OnGUI");
			GUI.click = null;
			Input.keys.Clear ();
			Time.time += Time.deltaTime;
			foreach (KeyValuePair<float, Object> d in delayed.Where (d => d.Key <= Time.time).ToList ()) {
				delayed.Remove (d);
				Object.Destroy (d.Value);
			}
			all.RemoveAll (g => g.destroyed);
		}

		static void Phase (List<MonoBehaviour> live, string message)
		{
			foreach (MonoBehaviour b in live)
				if (b.started && b.isActiveAndEnabled)
					Send (b, message);
		}

		// Components of live, active, non-prefab objects.
		internal static IEnumerable<T> Live<T> () where T : Component
		{
			for (int i = 0; i < all.Count; i++)
				if (!all [i].destroyed && all [i].activeInHierarchy && !all [i].inPrefab)
					foreach (Component c in all [i].components.ToArray ())
						if (c is T t)
							yield return t;
		}

		internal static void Delay (Object o, float t)
		{
			delayed.Add (new KeyValuePair<float, Object> (Time.time + t, o));
		}

		// Calls a message by name, most derived type first, private methods too; false when nothing takes it.
		internal static bool Send (Component c, string name, params object[] args)
		{
			MethodInfo m = Find (c.GetType (), name, args.Length);
			if (m == null)
				return false;
			try {
				m.Invoke (c, args.Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Log ("Exception in " + c.GetType ().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		static MethodInfo Find (Type type, string name, int count)
		{
			if (methods.TryGetValue ((type, name), out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == count);
			return methods [(type, name)] = found;
		}

		// The subtree of go changed from inactive to active in hierarchy, or back.
		internal static void Activate (GameObject go, bool active)
		{
			if (loading || go.inPrefab)
				return;
			foreach (Component c in go.components.ToList ())
				if (c is Behaviour b) {
					if (active && !b.awoken) {
						b.awoken = true;
						Send (b, "Awake");
					}
					if (b.enabled && b.awoken && go.activeInHierarchy == active)
						Send (b, active ? "OnEnable" : "OnDisable");
				}
			foreach (Transform child in go.transform.children.ToList ())
				if (child.gameObject.activeSelf)
					Activate (child.gameObject, active);
		}
	}

	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal virtual bool alive { get { return !destroyed; } }
		static bool IsNull (Object o) { return ReferenceEquals (o, null) || !o.alive; }
		public static bool operator == (Object a, Object b) { return IsNull (a) ? IsNull (b) : !IsNull (b) && ReferenceEquals (a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return o is Object u ? this == u : o == null && IsNull (this); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static void Destroy (Object o, float t = 0)
		{
			if (IsNull (o))
				return;
			// Neither OnDisable nor OnDestroy is sent to the destroyed components, as Unity would
			// send.
			if (t > 0) {
				Engine.Delay (o, t);
			} else if (o is GameObject go) {
				// Destruction takes effect at once: the object is unparented and every object in
				// its tree compares equal to null straight away, whereas Unity destroys at the end
				// of the frame and the object still reads as non-null until then.
				go.transform.Attach (null);
				foreach (Transform tr in go.GetComponentsInChildren<Transform> ())
					tr.gameObject.destroyed = true;
			} else if (o is Component c) {
				// The component is taken off its GameObject at once, so GetComponent misses it in
				// this same frame, unlike Unity, which removes it at the end of the frame.
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			} else {
				o.destroyed = true;
			}
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate (original);
			Transform t = ((clone as GameObject) ?? ((Component)clone).gameObject).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		// Copies original's whole GameObject tree: new component instances given the original's public fields,
		// references inside the tree pointing at the clone's parts.
		public static Object Instantiate (Object original)
		{
			GameObject source = (original as GameObject) ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject root = CloneTree (source, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.localRotation = source.transform.rotation;
			root.transform.localScale = source.transform.lossyScale;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (Type t = from.GetType (); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
							f.SetValue (pair.Value, Remap (f.GetValue (from), map));
			if (root.activeSelf)
				Engine.Activate (root, true);
			return map [original];
		}

		static GameObject CloneTree (GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject (source.name);
			map [source] = go;
			map [source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform)) {
					Component copy = go.Attach (c.GetType ());
					if (c is Behaviour b)
						((Behaviour)copy).enabledSelf = b.enabledSelf;
					map [c] = copy;
				}
			foreach (Transform child in source.transform.children)
				CloneTree (child.gameObject, map).transform.Attach (go.transform);
			return go;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue (o, out Object mapped))
				return mapped;
			if (value is Array a) {
				Array copy = (Array)a.Clone ();
				for (int i = 0; i < a.Length; i++)
					copy.SetValue (Remap (a.GetValue (i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType ().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list)
					copy.Add (Remap (item, map));
				return copy;
			}
			return value;
		}

		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return Engine.Live<T> ().ToArray ();
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		public bool activeSelf = true;
		public string tag = "Untagged";
		public int layer;
		public bool isStatic;
		// Set by the host on an object kept only to be instantiated: it and its children take no part in the frame loop,
		// Find, FindObjectsOfType or physics.
		public bool isPrefab;

		public GameObject (string name = "New Game Object", params Type[] types)
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.all.Add (this);
			foreach (Type t in types)
				AddComponent (t);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inPrefab { get { return isPrefab || transform.parent != null && transform.parent.gameObject.inPrefab; } }

		public void SetActive (bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			if (transform.parent == null || transform.parent.gameObject.activeInHierarchy)
				Engine.Activate (this, value);
		}

		internal Component Attach (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public Component AddComponent (Type type)
		{
			Component c = Attach (type);
			if (c is Behaviour b && activeInHierarchy && !Engine.loading && !inPrefab) {
				b.awoken = true;
				Engine.Send (b, "Awake");
				Engine.Send (b, "OnEnable");
			}
			return c;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }
		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> () where T : Component
		{
			// Inactive children are included, whereas Unity's parameterless
			// GetComponentsInChildren leaves out components on inactive objects.
			return components.OfType<T> ().Concat (transform.children.SelectMany (c => c.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}
		public bool CompareTag (string t) { return tag == t; }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Animation animation { get { return GetComponent<Animation> (); } }

		public void SendMessage (string method)
		{
			bool taken = false;
			foreach (Component c in components.ToList ())
				taken |= Engine.Send (c, method);
			if (!taken)
				Debug.Log ("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find (string name)
		{
			// Compares the whole name only; Unity's Find also takes a slash-separated path through
			// the hierarchy.
			return Engine.all.FirstOrDefault (g => g.name == name && g.activeInHierarchy && !g.inPrefab);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool alive { get { return base.alive && gameObject.alive; } }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public bool CompareTag (string t) { return gameObject.CompareTag (t); }
		public void SendMessage (string method) { gameObject.SendMessage (method); }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Animation animation { get { return gameObject.animation; } }
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true, awoken;
		public bool enabled {
			get { return enabledSelf; }
			set {
				if (enabledSelf == value)
					return;
				enabledSelf = value;
				if (awoken && gameObject.activeInHierarchy)
					Engine.Send (this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return enabledSelf && alive && gameObject.activeInHierarchy; } }
	}

	public class Coroutine
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		List<IEnumerator> coroutines = new List<IEnumerator> ();

		// Runs to the first yield now; then one step a frame after Update (any yielded value waits one frame).
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			if (routine.MoveNext ())
				coroutines.Add (routine);
			return new Coroutine ();
		}

		internal void StepCoroutines ()
		{
			foreach (IEnumerator e in coroutines.ToList ())
				if (!e.MoveNext ())
					coroutines.Remove (e);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int i) { return children [i]; }

		internal void Attach (Transform p)
		{
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = p;
			if (p != null)
				p.children.Add (this);
		}

		// Setting the parent keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool wasActive = gameObject.activeInHierarchy;
				Attach (value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3 (Div (s.x, ps.x), Div (s.y, ps.y), Div (s.z, ps.z));
				if (wasActive != gameObject.activeInHierarchy)
					Engine.Activate (gameObject, !wasActive);
			}
		}

		static float Div (float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint (localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale (localScale, p);
			return parent == null ? q : parent.TransformPoint (q);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 q = Quaternion.Inverse (localRotation) * ((parent == null ? p : parent.InverseTransformPoint (p)) - localPosition);
			return new Vector3 (Div (q.x, localScale.x), Div (q.y, localScale.y), Div (q.z, localScale.z));
		}

		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler (eulers); }

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation (d);
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;

		float Focal { get { return Screen.height / 2f / (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2); } }

		// Plain perspective: x, y in pixels, z the depth in front of the camera; an orthographic camera is identity-like.
		public Vector3 WorldToScreenPoint (Vector3 p)
		{
			if (orthographic)
				return p;
			Vector3 l = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			float z = Math.Abs (l.z) < 1e-4f ? 1e-4f : l.z;
			return new Vector3 (Screen.width / 2f + l.x / z * Focal, Screen.height / 2f + l.y / z * Focal, l.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			if (orthographic)
				return p;
			Vector3 l = new Vector3 ((p.x - Screen.width / 2f) * p.z / Focal, (p.y - Screen.height / 2f) * p.z / Focal, p.z);
			return transform.position + transform.rotation * l;
		}
	}

	public enum KeyCode { None, Space, Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	// Input fed by the host: the touches of this frame and the keys down in this frame.
	public static class Input
	{
		public static List<Touch> touchList = new List<Touch> ();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray (); } }
		public static Touch GetTouch (int index) { return touchList [index]; }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
	}

	// Immediate-mode GUI: labels are kept for the host to show, a button is clicked by its text (GUI.click, set by the host).
	public static class GUI
	{
		public static string click;
		public static List<string> labels = new List<string> ();
		public static void Label (Rect position, string text) { labels.Add (text); }
		public static bool Button (Rect position, string text) { return text == click; }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Empty bodies: nothing is drawn or recorded, while Unity draws these in the editor's
		/// scene view.
		/// </summary>
		public static void DrawLine (Vector3 from, Vector3 to) { }
		public static void DrawWireSphere (Vector3 center, float radius) { }
	}

	public static class Debug
	{
		/// <summary>
		/// A null message throws here, since ToString is called on it, whereas Unity logs "Null".
		/// </summary>
		public static void Log (object message) { Engine.Log (message.ToString ()); }
	}

	public static class Application
	{
		public static void OpenURL (string url) { Engine.Log ("Opened URL: " + url); }

		// Writes a blank placeholder image of that name.
		public static void CaptureScreenshot (string filename)
		{
			File.WriteAllBytes (filename, new byte[0]);
			Engine.Log ("Screenshot saved: " + filename);
		}
	}

	// Kept in a file (path), one "key=value" a line, so saved progress is there at the next start.
	public static class PlayerPrefs
	{
		public static string path = "playerprefs.txt";
		static Dictionary<string, int> values;
		internal static string loaded;

		static Dictionary<string, int> Values {
			get {
				if (loaded != path) {
					loaded = path;
					values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
				}
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0) { return Values.TryGetValue (key, out int v) ? v : defaultValue; }
		public static void SetInt (string key, int value)
		{
			Values [key] = value;
			// Writes the file on every SetInt, whereas Unity keeps changes in memory until Save is
			// called or the application quits.
			Save ();
		}
		public static void Save () { File.WriteAllLines (path, Values.Select (p => p.Key + "=" + p.Value)); }
	}

	public class Texture2D : Object
	{
		/// <summary>
		/// Width and height are dropped: unlike Unity's Texture2D, this keeps no size and no
		/// pixels.
		/// </summary>
		public Texture2D (int width, int height) { }
	}
}
