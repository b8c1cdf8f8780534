// Stand-in for the Unity engine (UnityEngine), not the engine itself: a plain 2D world that the host
// (example/, tests/) runs one frame at a time through Engine. It holds only the members that the
// game's scripts call, plus that small host side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class SerializeField : Attribute { }

	public class Object
	{
		public string name;
		internal bool destroyed;
		internal virtual bool Dead => destroyed;
		internal Object Copy() => (Object)MemberwiseClone();

		// Like Unity's, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => ReferenceEquals(a, null) || a.Dead ? ReferenceEquals(b, null) || b.Dead : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		public static void Destroy(Object obj, float t = 0f) => Engine.destroyAt.Add((obj, Engine.time + t));
		public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

		// Clones the whole hierarchy; references inside it point at the clone's parts.
		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			(original as GameObject ?? ((Component)(Object)original).gameObject).Clone(null, map);
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Engine.Fields))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
			Engine.Wake();
			return (T)map[original];
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Any string is accepted as a tag here. Unity throws when a tag that is not defined in the
		/// project is set or searched for.
		/// </summary>
		public string tag = "Untagged";
		internal bool active = true, kept;
		internal readonly List<Component> comps = new List<Component>();
		readonly Transform own;
		// Like Unity's, a destroyed object's transform can't be reached.
		public Transform transform => destroyed ? throw new InvalidOperationException(name + " has been destroyed") : own;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			own = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			comps.Add(c);
			Engine.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component => comps.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			active = value;
			if (value) { Engine.Wake(); return; }
			// Deactivating sends no OnDisable here, unlike Unity; coroutines are stopped in both.
			foreach (MonoBehaviour b in Engine.Behaviours().Where(b => !b.gameObject.activeInHierarchy)) b.live = false;
			foreach (Coroutine r in Engine.routines.Where(r => !r.owner.gameObject.activeInHierarchy)) r.done = true;
		}

		public void SendMessage(string methodName)
		{
			// A message that no component handles is silently dropped here, where Unity's
			// SendMessage logs an error by default.
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName);
		}

		/// <summary>
		/// The whole name must match here; Unity reads a name containing slashes as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		internal void Clone(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { tag = tag, active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			copy.transform.SetParent(parent);
			foreach (Component c in comps.Where(c => !(c is Transform)))
			{
				var k = (Component)c.Copy();
				k.gameObject = copy;
				if (k is MonoBehaviour b) b.awoken = b.live = b.started = false;
				copy.comps.Add(k);
				map[c] = k;
			}
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform, map);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool Dead => destroyed || gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public Collider collider => gameObject.collider;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public AudioSource audio => gameObject.audio;
		public Renderer renderer => gameObject.renderer;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so changing it sends neither OnEnable nor OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var r = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add(r);
			Engine.Step(r);
			return r;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine r in Engine.routines.Where(r => ReferenceEquals(r.owner, this))) r.done = true;
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Invocation { owner = this, method = methodName, at = Engine.time + time, rate = repeatRate });
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float until;
		internal int stamp;
		internal bool done;
	}

	class Invocation
	{
		internal MonoBehaviour owner;
		internal string method;
		internal float at, rate;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		// Setting the parent keeps the world position and rotation.
		public Transform parent
		{
			get => parentTransform;
			set { Vector3 p = position; Quaternion r = rotation; SetParent(value); position = p; rotation = r; }
		}

		internal void SetParent(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public Transform GetChild(int index) => children[index];

		Vector3 ToWorld(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? q : parentTransform.ToWorld(q);
		}

		Vector3 ToLocal(Vector3 w)
		{
			Vector3 q = Quaternion.Euler(0, 0, -localRotation.z) * ((parentTransform == null ? w : parentTransform.ToLocal(w)) - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.ToWorld(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.ToLocal(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Euler(0, 0, value.z - parentTransform.rotation.z);
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }
		public Vector3 localEulerAngles => localRotation.eulerAngles;
		public void Translate(Vector3 translation) => position += rotation * translation;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	}

	// Turns about z only; z is in degrees.
	public struct Quaternion
	{
		internal float z;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = z };
		public Vector3 eulerAngles => new Vector3(0, 0, (z % 360 + 360) % 360);
		public static Quaternion operator *(Quaternion a, Quaternion b) => Euler(0, 0, a.z + b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float c = Mathf.Cos(q.z * Mathf.Deg2Rad), s = Mathf.Sin(q.z * Mathf.Deg2Rad);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180f, Rad2Deg = 180f / (float)Math.PI;
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);

		public static float MoveTowardsAngle(float current, float target, float maxDelta)
		{
			float delta = ((target - current) % 360 + 540) % 360 - 180;
			// When the target is within reach this returns current plus the shortest turn, which
			// can leave 0-360 (350 toward 10 gives 370), where Unity returns target itself. Both
			// name the same heading.
			return Math.Abs(delta) <= maxDelta ? current + delta : current + Math.Sign(delta) * maxDelta;
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message);
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static bool held, wasHeld;
		internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool multiTouchEnabled { get; set; } = true;
		/// <summary>
		/// The button argument is ignored, so every button reads the one pointer, unlike Unity,
		/// where 1 and 2 are other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => held && !wasHeld;
		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonUp(int button) => !held && wasHeld;
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		/// <summary>
		/// Always Android here, whatever machine runs it.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		/// <summary>
		/// A name with no registered builder still clears the scene and builds nothing, whereas
		/// Unity refuses a level that is not in the build and keeps the current one.
		/// </summary>
		public static void LoadLevel(string name) => Engine.nextLevel = name;
		/// <summary>
		/// Only logs; the frames go on, unlike Unity, where the player stops.
		/// </summary>
		public static void Quit() => Debug.Log("Application.Quit");
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
	}

	public static class Handheld
	{
		public static void Vibrate() => Debug.Log("Handheld.Vibrate");
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		/// <summary>
		/// Values live in memory only and are lost when the process ends, unlike Unity, which saves
		/// them to disk.
		/// </summary>
		public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public class AudioSource : Component
	{
		/// <summary>
		/// Only logs; no sound is played.
		/// </summary>
		public void Play() => Debug.Log("AudioSource.Play " + gameObject.name);
	}

	public class Material
	{
		public Color color;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class GUIStyle { }

	public static class GUI
	{
		public static Color color = new Color(1, 1, 1);
		/// <summary>
		/// Only the text is kept for the host. Position, style and GUI.color are ignored and
		/// nothing is drawn.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => Engine.Labels.Add(text);
	}

	/// <summary>
	/// Moves in a straight line at full speed, ignoring obstacles and the navigation mesh, unlike
	/// Unity's agent, which plans a path and accelerates.
	/// </summary>
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool hasPath;
		public Vector3 destination { get => target; set { target = value; hasPath = true; } }

		void Update()
		{
			Vector3 way = target - transform.position;
			float step = speed * Time.deltaTime;
			if (hasPath) transform.position = way.magnitude <= step ? target : transform.position + way.normalized * step;
		}
	}

	public class Camera : Component
	{
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.camera;
		// Orthographic: one world unit a screen pixel, screen (0,0) at the camera's x-y.
		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(p.x + transform.position.x, p.y + transform.position.y, p.z);
		public Ray ScreenPointToRay(Vector3 p) => new Ray { origin = ScreenToWorldPoint(p) };
	}

	public struct Ray { public Vector3 origin; }
	public struct RaycastHit { public Collider collider; }

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	// An x-y box of the given size, centred on its transform; z is ignored.
	public class Collider : Component
	{
		public Vector3 size;
		public bool isTrigger;
		public bool enabled = true;
		internal bool Holds(Vector3 p, Vector3 half) =>
			Math.Abs(p.x - transform.position.x) < size.x / 2 + half.x && Math.Abs(p.y - transform.position.y) < size.y / 2 + half.y;
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>(), touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) { ignored.Add((a, b)); ignored.Add((b, a)); }

		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { collider = Colliders().Where(c => c.Holds(ray.origin, Vector3.zero)).OrderBy(c => c.transform.position.z).FirstOrDefault() };
			return hit.collider != null;
		}

		static List<Collider> Colliders() =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Collider>()).Where(c => c.enabled).ToList();

		static bool Live(Collider c) => !c.Dead && c.enabled && c.gameObject.activeInHierarchy;

		// Bodies move by their velocity, then each pair with a body on one side gets its messages. A
		// collider that leaves play loses its contacts and ignored pairs.
		internal static void Step(float dt)
		{
			touching.RemoveWhere(p => !Live(p.Item1) || !Live(p.Item2));
			ignored.RemoveWhere(p => !Live(p.Item1) || !Live(p.Item2));
			// Bodies keep their velocity with no gravity or drag, unlike Unity's default
			// rigidbody, which falls under gravity.
			foreach (Rigidbody body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Rigidbody>()).ToList())
				body.transform.position += body.velocity * dt;
			List<Collider> all = Colliders();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (a.rigidbody == null && b.rigidbody == null || ignored.Contains((a, b))) continue;
					bool now = Live(a) && Live(b) && a.Holds(b.transform.position, b.size / 2), was = touching.Contains((a, b));
					if (now == was) continue;
					if (now) { touching.Add((a, b)); touching.Add((b, a)); } else { touching.Remove((a, b)); touching.Remove((b, a)); }
					if (a.isTrigger || b.isTrigger)
					{
						// Leaving a trigger sends nothing here, where Unity sends OnTriggerExit.
						if (!now) continue;
						Engine.Message(a.gameObject, "OnTriggerEnter", b);
						Engine.Message(b.gameObject, "OnTriggerEnter", a);
						continue;
					}
					if (now && (a.rigidbody == null || b.rigidbody == null)) Bounce(a.rigidbody == null ? b : a, a.rigidbody == null ? a : b);
					string message = now ? "OnCollisionEnter" : "OnCollisionExit";
					Engine.Message(a.gameObject, message, new Collision { gameObject = b.gameObject });
					Engine.Message(b.gameObject, message, new Collision { gameObject = a.gameObject });
				}
		}

		// The body's velocity across the face it came through is turned away from the wall.
		static void Bounce(Collider body, Collider wall)
		{
			Vector3 d = body.transform.position - wall.transform.position, v = body.rigidbody.velocity;
			if ((body.size.x + wall.size.x) / 2 - Math.Abs(d.x) < (body.size.y + wall.size.y) / 2 - Math.Abs(d.y))
				v.x = Math.Abs(v.x) * Math.Sign(d.x);
			else
				v.y = Math.Abs(v.y) * Math.Sign(d.y);
			body.rigidbody.velocity = v;
		}
	}

	// The host's side: what Unity and the scenes do around the scripts.
	public static class Engine
	{
		internal const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(Object obj, float at)> destroyAt = new List<(Object, float)>();
		internal static string nextLevel;
		internal static float time;
		static int frame, building, phase;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>A builder per scene name, run by Application.LoadLevel.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Every line printed through Debug.Log, print and the device calls.</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>The text GUI.Label drew in the last frame.</summary>
		public static readonly List<string> Labels = new List<string>();
		public static string LoadedLevel { get; private set; }

		internal static void Print(object message)
		{
			string line = message?.ToString() ?? "Null";
			Log.Add(line);
			Console.WriteLine(line);
		}

		internal static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();

		static IEnumerable<MonoBehaviour> Running() => Behaviours().Where(b => b.enabled && b.live && !b.Dead && b.gameObject.activeInHierarchy);

		internal static void Send(MonoBehaviour target, string name, params object[] args)
		{
			if (!methods.TryGetValue((target.GetType(), name), out MethodInfo m))
			{
				for (Type t = target.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(name, Fields);
				methods[(target.GetType(), name)] = m;
			}
			m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}

		internal static void Message(GameObject g, string name, object arg)
		{
			if (g.activeInHierarchy)
				foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToList()) Send(b, name, arg);
		}

		// Awake and OnEnable for behaviours that have become active; deferred while a scene builds.
		internal static void Wake()
		{
			if (building > 0) return;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.live && !b.Dead && b.gameObject.activeInHierarchy))
			{
				b.live = true;
				if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
				if (b.enabled) Send(b, "OnEnable");
			}
		}

		internal static void Step(Coroutine r)
		{
			r.stamp = frame * 2 + phase;
			if (!r.routine.MoveNext()) { r.done = true; return; }
			r.until = r.routine.Current is WaitForSeconds w ? time + w.seconds : 0f;
		}

		static void Resume(int endOfFrame)
		{
			phase = endOfFrame;
			foreach (Coroutine r in routines.ToList())
				if (!r.done && !r.owner.Dead && r.stamp < frame * 2 + phase && (r.routine.Current is WaitForEndOfFrame ? 1 : 0) == phase && time >= r.until)
					Step(r);
			routines.RemoveAll(r => r.done || r.owner.Dead);
			phase = 0;
		}

		static void Remove(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			foreach (Transform child in g?.transform.children.ToList() ?? new List<Transform>()) Remove(child.gameObject);
			foreach (MonoBehaviour b in g?.comps.OfType<MonoBehaviour>() ?? new[] { o as MonoBehaviour })
				if (b != null && b.awoken) Send(b, "OnDestroy");
			if (g is null) ((Component)o).gameObject.comps.Remove((Component)o);
			else { objects.Remove(g); g.transform.SetParent(null); }
			o.destroyed = true;
		}

		/// <summary>Builds a scene as a load does: Awake and OnEnable run once every field is set.</summary>
		public static void Build(Action scene)
		{
			building++;
			try { scene?.Invoke(); } finally { building--; }
			Wake();
		}

		/// <summary>Sets a field, [SerializeField] or public, by name, as a scene load does.</summary>
		public static void Set(Object target, string field, object value)
		{
			for (Type t = target.GetType(); ; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, Fields);
				if (f != null) { f.SetValue(target, value); return; }
			}
		}

		/// <summary>The pointer (mouse or one finger) at a screen point, pressed or not, from the next frame.</summary>
		public static void Pointer(Vector3 screenPoint, bool pressed)
		{
			Input.mousePosition = screenPoint;
			Input.held = pressed;
		}

		/// <summary>A key released in the next frame.</summary>
		public static void KeyUp(KeyCode key) => Input.keysUp.Add(key);

		/// <summary>The app sent to the background (true) or brought back (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Running().ToList()) Send(b, "OnApplicationPause", paused);
		}

		public static void Frame(float dt = 1f / 60f)
		{
			frame++;
			time += dt;
			Time.deltaTime = dt;
			Time.timeSinceLevelLoad += dt;
			foreach (MonoBehaviour b in Running())
				if (!b.started) { b.started = true; Send(b, "Start"); }
			// Physics steps once per frame by the frame's dt, and no FixedUpdate is sent; Unity
			// steps physics at a fixed rate and calls FixedUpdate on each step.
			Physics.Step(dt);
			foreach (MonoBehaviour b in Running()) Send(b, "Update");
			foreach (Invocation i in invokes.ToList())
			{
				if (!invokes.Contains(i) || time < i.at) continue;
				if (i.rate > 0 && !i.owner.Dead) i.at += i.rate; else invokes.Remove(i);
				if (!i.owner.Dead) Send(i.owner, i.method);
			}
			Resume(0);
			foreach (MonoBehaviour b in Running()) Send(b, "LateUpdate");
			Labels.Clear();
			// OnGUI runs once per frame here; Unity calls it once per GUI event, so several times
			// a frame.
			foreach (MonoBehaviour b in Running()) Send(b, "OnGUI");
			Resume(1);
			Input.wasHeld = Input.held;
			Input.keysUp.Clear();
			foreach (var d in destroyAt.Where(d => d.at <= time).ToList()) { destroyAt.Remove(d); Remove(d.obj); }
			if (nextLevel == null) return;
			LoadedLevel = nextLevel;
			nextLevel = null;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Remove(g);
			Time.timeSinceLevelLoad = 0f;
			Build(Scenes.TryGetValue(LoadedLevel, out Action scene) ? scene : null);
		}

		public static void Run(float seconds)
		{
			for (float t = 0f; t < seconds; t += 1f / 60f) Frame();
		}

		/// <summary>Empties the world, as a new process would start, for the next test.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) Remove(g);
			routines.Clear();
			invokes.Clear();
			destroyAt.Clear();
			Scenes.Clear();
			Log.Clear();
			Physics.ignored.Clear();
			Physics.touching.Clear();
			PlayerPrefs.DeleteAll();
			Pointer(Vector3.zero, false);
			Input.wasHeld = false;
			nextLevel = LoadedLevel = null;
			time = Time.timeSinceLevelLoad = 0f;
		}
	}
}
