// A plain stand-in of the Unity engine, not Unity: only the members that src/ and the other stubs
// call, and Engine, the host's frame loop, which the start and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		// A GameObject is copied with its components (field by field) and children, and is active.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var copy = Clone((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		static GameObject Clone(GameObject original, Transform parent) {
			var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
			copy.transform.parent = parent;
			copy.transform.local = original.transform.local;
			copy.transform.rotation = original.transform.rotation;
			foreach (var c in original.components.Skip(1)) {
				// This is a shallow copy: fields that point at the original's own objects still
				// point at them, whereas Unity repoints such references to the copies.
				var component = (Component)c.MemberwiseClone();
				component.gameObject = copy;
				copy.components.Add(component);
				Engine.Call(component, "Awake");
			}
			foreach (var child in original.transform.Children()) Clone(child.gameObject, copy.transform);
			return copy;
		}

		public static void Destroy(Object obj, float t = 0) {
			// Only a GameObject can be destroyed here; a component gives an InvalidCastException,
			// whereas Unity removes that component.
			Engine.doomed.Add(((GameObject)obj, Time.time + t));
		}

		public static Object[] FindObjectsOfType(Type type) {
			var found = Engine.Live<Component>().Where(type.IsInstanceOfType).ToArray();
			var array = (Object[])Array.CreateInstance(type, found.Length);
			found.CopyTo(array, 0);
			return array;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true;
		internal readonly List<Component> components = new();

		public GameObject(string name) {
			this.name = name;
			Engine.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)components[0];
		/// <summary>
		/// Only this object's own flag is set: children of an inactive parent still update and can
		/// be found, unlike in Unity.
		/// </summary>
		public void SetActive(bool value) => active = value;
		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() where T : class => transform.GetComponentsInChildren<T>();

		public T AddComponent<T>() where T : Component, new() {
			var component = new T { gameObject = this };
			components.Add(component);
			// Awake runs here even on an inactive object; Unity waits until the object is first
			// active.
			Engine.Call(component, "Awake");
			return component;
		}

		// The method of that name on each script, given the value where it takes a parameter.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			// The options are ignored: a missing receiver gives no error even with
			// RequireReceiver, whereas Unity logs one.
			foreach (var script in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(script, methodName, value);
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.active && o.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.active && o.tag == tag).ToArray();
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Inactive children are included here; Unity's GetComponentsInChildren leaves them out by
		/// default.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : class => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		public Animation animation => GetComponent<Animation>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(string methodName) => Run(Engine.Call(this, methodName) as IEnumerator, false);
		public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this && !r.invoke);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Run(Repeat(methodName, time, repeatRate), true);

		IEnumerator Repeat(string methodName, float time, float repeatRate) {
			yield return new WaitForSeconds(time);
			while (true) {
				Engine.Call(this, methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}

		// Runs the routine to its next yield: null waits a frame, WaitForSeconds its seconds.
		internal void Run(IEnumerator routine, bool invoke) {
			if (routine != null && routine.MoveNext())
				Engine.routines.Add((this, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), Engine.frame, invoke));
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// A child keeps its offset from its parent and follows it; rotations are its own.
	public class Transform : Component {
		internal Vector3 local;
		Transform parentTransform;
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 forward => rotation * Vector3.forward;
		public Transform root => parent == null ? this : parent.root;

		public Vector3 position {
			get => parent == null ? local : parent.position + local;
			set => local = parent == null ? value : value - parent.position;
		}

		public Transform parent {
			get => parentTransform;
			set { var at = position; parentTransform = value; position = at; }
		}

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
		internal IEnumerable<Transform> Children() => Engine.objects.Where(o => o.transform.parent == this).Select(o => o.transform).ToArray();
		internal IEnumerable<Transform> Tree() => Children().SelectMany(c => c.Tree()).Prepend(this);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => a * (1 / d);
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler(Vector3 euler) {
			var h = euler * (MathF.PI / 360);
			return new Quaternion(0, MathF.Sin(h.y), 0, MathF.Cos(h.y)) * new Quaternion(MathF.Sin(h.x), 0, 0, MathF.Cos(h.x)) * new Quaternion(0, 0, MathF.Sin(h.z), MathF.Cos(h.z));
		}

		// Up stays world up: a turn about y, then a tilt about x.
		public static Quaternion LookRotation(Vector3 forward) {
			var f = forward.normalized;
			return Euler(new Vector3(-MathF.Asin(Math.Clamp(f.y, -1, 1)), MathF.Atan2(f.x, f.z), 0) * (180 / MathF.PI));
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0, 1);
			float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -t : t;
			var q = new Quaternion(a.x * (1 - t) + b.x * s, a.y * (1 - t) + b.y * s, a.z * (1 - t) + b.z * s, a.w * (1 - t) + b.w * s);
			float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var u = new Vector3(q.x, q.y, q.z);
			var t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
	}

	public static class Mathf {
		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	public static class Random {
		static readonly System.Random random = new();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	// There is no renderer here: both print a line.
	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) => Console.WriteLine($"line {start} to {end}");
	}

	public static class Input {
		internal static int button = -1;
		public static Vector3 mousePosition;
		public static bool GetMouseButtonDown(int button) => button == Input.button;

		// The host's call: holds the button down at this screen point for the next frame.
		public static void Press(int button, Vector3 screenPoint) {
			Input.button = button;
			mousePosition = screenPoint;
		}
	}

	public class Camera : Behaviour {
		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		// A plain mapping, not a projection: one pixel is one world unit from the camera's position,
		// and z is the distance along world z.
		public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + position;
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;

		// Mass 1: the push is a change of velocity.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			var away = transform.position - explosionPosition;
			if (away.magnitude < explosionRadius) velocity += away.normalized * explosionForce * (1 - away.magnitude / explosionRadius);
		}

		/// <summary>
		/// There is no gravity, drag or collision: unlike a default Unity rigidbody, a body here
		/// moves only by its own velocities.
		/// </summary>
		internal void Step() {
			transform.position += velocity * Time.deltaTime;
			transform.rotation = Quaternion.Euler(angularVelocity * (Time.deltaTime * 180 / MathF.PI)) * transform.rotation;
		}
	}

	// A sphere of its radius around its object's position.
	public class Collider : Behaviour {
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class NavMeshAgent : Behaviour {
		public Vector3 velocity;
		Vector3 destination;
		bool walking;

		public bool SetDestination(Vector3 target) {
			destination = target;
			return walking = true;
		}

		public void Stop() {
			walking = false;
			velocity = Vector3.zero;
		}

		// Straight to the destination at 3.5 units a second.
		internal void Step() {
			if (!walking) return;
			var way = destination - transform.position;
			velocity = way.normalized * 3.5f;
			if (way.magnitude <= 3.5f * Time.deltaTime) {
				transform.position = destination;
				Stop();
			} else transform.position += velocity * Time.deltaTime;
		}
	}

	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> states = new();
		AnimationState playing;

		/// <summary>
		/// An unknown name creates a new state here; Unity returns null for a clip the component
		/// lacks.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : states[name] = new AnimationState();

		// Plays that state alone, where its time stands.
		public void Play(string animation) => playing = this[animation];

		/// <summary>
		/// The fade length and mode are ignored, so the switch is immediate.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) => Play(animation);
		public void Stop() => playing = null;

		internal void Step() {
			if (playing != null) playing.time += Time.deltaTime * playing.speed;
		}
	}

	// Every clip here is one second long, so its normalized time is its time.
	public class AnimationState {
		public float time, speed = 1;
		public float normalizedTime { get => time; set => time = value; }
	}

	public class AnimationClip : Object { }
	public class AudioClip : Object { }
	public class ParticleSystem : Component { }

	// There is no audio device here.
	public class AudioSource : Behaviour {
		public void Play() { }
	}

	public class TextMesh : Component {
		public string text;
	}

	// No resources exist here.
	public static class Resources {
		public static Object Load(string path) => null;
	}

	// The host builds the scene whose name LoadLevel records.
	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) => loadedLevelName = name;
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type requiredComponent) { }
	}

	public class HideInInspector : Attribute { }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	// The host's part: one frame in Unity's order, and an empty scene.
	public static class Engine {
		internal static readonly List<GameObject> objects = new();
		internal static readonly List<(GameObject obj, float at)> doomed = new();
		internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float at, int frame, bool invoke)> routines = new();
		static readonly HashSet<MonoBehaviour> started = new();
		static readonly HashSet<(Collider, Collider)> touching = new();
		internal static int frame;

		public static void Clear() {
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			started.Clear();
			touching.Clear();
			Time.time = 0;
			Input.button = -1;
			Application.loadedLevelName = "";
		}

		public static void Step(float deltaTime) {
			frame++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (var script in Live<MonoBehaviour>()) if (started.Add(script)) script.Run(Call(script, "Start") as IEnumerator, false);
			foreach (var script in Live<MonoBehaviour>()) Call(script, "Update");
			foreach (var r in routines.ToArray()) {
				// A routine of an inactive object or a disabled script waits here; Unity stops
				// coroutines when the object is deactivated and keeps them running when only the
				// script is disabled.
				if (r.frame == frame || r.at > Time.time || !r.owner.gameObject.active || !r.owner.enabled) continue;
				routines.Remove(r);
				r.owner.Run(r.routine, r.invoke);
			}
			foreach (var script in Live<MonoBehaviour>()) Call(script, "LateUpdate");
			foreach (var body in Live<Rigidbody>()) body.Step();
			foreach (var agent in Live<NavMeshAgent>()) agent.Step();
			foreach (var animation in Live<Animation>()) animation.Step();
			Triggers();
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToArray()) Remove(d);
			Input.button = -1;
		}

		// When two colliders start to overlap and either is a trigger, each object hears of the other.
		static void Triggers() {
			var colliders = Live<Collider>();
			for (int i = 0; i < colliders.Length; i++) for (int j = i + 1; j < colliders.Length; j++) {
				Collider a = colliders[i], b = colliders[j];
				// No rigidbody is needed and no exit message is sent; Unity's OnTriggerEnter needs
				// a rigidbody on one of the two objects, and Unity also sends OnTriggerExit.
				if (!(a.isTrigger || b.isTrigger) || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) touching.Remove((a, b));
				else if (touching.Add((a, b))) {
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		static void Remove((GameObject obj, float at) d) {
			doomed.Remove(d);
			foreach (var t in d.obj.transform.Tree().ToArray()) {
				if (!objects.Remove(t.gameObject)) continue;
				routines.RemoveAll(r => r.owner.gameObject == t.gameObject);
				foreach (var script in t.gameObject.components.OfType<MonoBehaviour>()) Call(script, "OnDestroy");
			}
		}

		internal static T[] Live<T>() => objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).Where(c => !(c is Behaviour b) || b.enabled).ToArray();

		// A script's method found by name at any access level; null where it has none.
		internal static object Call(object target, string method, params object[] args) {
			var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
		}
	}
}
