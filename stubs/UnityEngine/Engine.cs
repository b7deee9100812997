// Stand-in for the Unity engine (not Unity's code): input, screen, application, stored settings,
// log, camera, plain physics, renderers, audio state and WWW downloads, as the game's scripts use
// them on an Android device. The host sets the input and the screen.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsEditor, Android }
	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration;
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static float GetAxis(string axisName) { float v; axes.TryGetValue(axisName, out v); return v; }

		// A key is down for one frame; a touch that began or moved is stationary next frame and
		// one that ended is gone.
		internal static void EndFrame() {
			keys.Clear();
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++) {
				Touch t = touches[i];
				t.phase = TouchPhase.Stationary;
				touches[i] = t;
			}
		}
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName;
		public static bool quit;
		/// <summary>The level is loaded at the end of the frame.</summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void Quit() { Debug.Log("Application.Quit"); quit = true; }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}

	public static class QualitySettings {
		static int level;
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	/// <summary>Kept in memory: a value read as another type than it was stored gives the default.</summary>
	public static class PlayerPrefs {
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Material : Object {
		public Material(string name) { this.name = name; }
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Renderer : Component {
		public Material material;
		/// <summary>A unit mesh: the bounds are the object's scale around its position.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class TrailRenderer : Renderer {
		public float time;
	}

	/// <summary>Maps screen points to world points one to one, the screen's origin at the camera.</summary>
	public class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1;
		public int cullingMask = -1;

		public static Camera main {
			get {
				foreach (GameObject go in Host.Objects()) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.live && go.tag == "MainCamera") return c;
				}
				return null;
			}
		}
		internal bool live { get { return enabled && gameObject.activeInHierarchy; } }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + position; }
		public Vector3 WorldToScreenPoint(Vector3 position) { return position - transform.position; }
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(new Vector2(position.x, position.y)), Vector3.forward); }
	}

	public class Collider : Component {
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider {
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class WheelCollider : Collider {
		public float radius = 0.5f, motorTorque, brakeTorque, steerAngle;
		public float rpm { get; internal set; }
	}

	public class Collision {
		public GameObject gameObject;
		public Collider collider;
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 centerOfMass;
	}

	public static class Physics {
		/// <summary>The nearest collider of an active object whose bounds the ray crosses.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			float best = distance;
			foreach (GameObject go in Host.Objects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					float t;
					if (col != null && Cross(col.bounds, origin, direction, out t) && t <= best) {
						best = t;
						hitInfo.collider = col;
					}
				}
			}
			return hitInfo.collider != null;
		}

		static bool Cross(Bounds b, Vector3 o, Vector3 d, out float near) {
			near = 0;
			float far = float.MaxValue;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, cs = { b.center.x, b.center.y, b.center.z }, ss = { b.size.x, b.size.y, b.size.z };
			for (int i = 0; i < 3; i++) {
				float lo = cs[i] - ss[i] / 2, hi = cs[i] + ss[i] / 2;
				if (Math.Abs(ds[i]) < 1e-9f) {
					if (os[i] < lo || os[i] > hi) return false;
					continue;
				}
				float t1 = (lo - os[i]) / ds[i], t2 = (hi - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far;
		}

		/// <summary>Wheels spin up with motorTorque and down with brakeTorque (and a little rolling
		/// drag); a body with wheels moves along its forward at their speed.</summary>
		internal static void Step(float dt) {
			foreach (GameObject go in Host.Objects()) {
				if (!go.activeInHierarchy || go.GetComponent<Rigidbody>() == null) continue;
				float speed = 0;
				int count = 0;
				foreach (GameObject part in go.Tree()) {
					WheelCollider w = part.GetComponent<WheelCollider>();
					if (w == null) continue;
					float slow = (w.brakeTorque + (w.motorTorque == 0 ? 5 : 0)) * 10 * dt;
					w.rpm += w.motorTorque * 10 * dt;
					w.rpm = w.rpm > 0 ? Math.Max(0, w.rpm - slow) : Math.Min(0, w.rpm + slow);
					speed += 2 * Mathf.PI * w.radius * w.rpm / 60;
					count++;
				}
				if (count > 0) go.transform.position += go.transform.forward * (speed / count * dt);
			}
		}
	}

	/// <summary>Downloads with HttpClient, so the standard proxy settings apply.</summary>
	public class WWW {
		readonly Task<string> task;
		public WWW(string url) {
			task = new HttpClient { Timeout = TimeSpan.FromSeconds(10) }.GetStringAsync(url);
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : ""; } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
	}
}
