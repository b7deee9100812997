// Stand-in for the Unity engine (not Unity's code): the object model the game's scripts build on.
// Objects, components, messages by method name, Instantiate of whole hierarchies and Destroy at the
// end of the frame; Host runs the life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// The constructor ignores its type, and AddComponent never reads this attribute, so no
	/// required component gets added. Unity adds the required component automatically.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		// As in Unity, a destroyed object compares equal to null and tests false.
		public static bool operator ==(Object a, Object b) {
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			return Instantiate(original, src.transform.position, src.transform.rotation);
		}

		/// <summary>Clones the whole hierarchy; references inside it point into the clone.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(src, map);
			foreach (var pair in new List<KeyValuePair<object, object>>(map)) {
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			}
			copy.name = src.name + "(Clone)";
			Host.roots.Add(copy.transform);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Refresh(copy);
			return original is GameObject ? (Object)copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map) {
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, map).transform.Attach(go.transform);
			return go;
		}

		// Like Unity's serializer: public and [SerializeField] fields are copied, the rest keep their
		// initial values.
		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for (Type t = from.GetType(); t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			object mapped;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			if (v is IList list) {
				IList copy = v is Array ? Array.CreateInstance(v.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(v.GetType());
				for (int i = 0; i < list.Count; i++) {
					if (v is Array) copy[i] = CopyValue(list[i], map);
					else copy.Add(CopyValue(list[i], map));
				}
				return copy;
			}
			if (!v.GetType().IsSerializable) return null;
			object n = Activator.CreateInstance(v.GetType());
			map[v] = n;
			CopyFields(v, n, map);
			return n;
		}

		/// <summary>
		/// Anything but a GameObject is ignored, so destroying a component leaves it in place.
		/// Unity removes that component at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			if (go != null) Host.destroyQueue.Add(go);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			Host.keep.Add(go);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		string objName;
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf_;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name) : this(name, true) { Host.roots.Add(transform); }
		internal GameObject(string name, bool active) {
			objName = name;
			activeSelf_ = active;
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		public override string name { get { return objName; } set { objName = value; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } internal set { activeSelf_ = value; } }
		public bool activeInHierarchy {
			get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			activeSelf_ = value;
			Host.Refresh(this);
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components)
				if (c is T) return c as T;
			return null;
		}

		public T[] GetComponents<T>() where T : class {
			return components.FindAll(c => c is T).ConvertAll(c => c as T).ToArray();
		}

		public T AddComponent<T>() where T : Component {
			T c = Activator.CreateInstance<T>();
			c.gameObject = this;
			components.Add(c);
			Host.Refresh(this);
			return c;
		}

		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform child in transform.children.ToArray())
				foreach (GameObject go in child.gameObject.Tree())
					yield return go;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		/// <summary>Calls the method of that name, private ones too, on every script of an active object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					MethodInfo m = Host.FindMethod(c.GetType(), methodName, value != null);
					if (m == null) continue;
					object[] args = null;
					if (m.GetParameters().Length == 1) {
						Type p = m.GetParameters()[0].ParameterType;
						args = new[] { value == null ? (p.IsValueType ? Activator.CreateInstance(p) : null)
							: p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p, CultureInfo.InvariantCulture) };
					}
					Host.Call(c, m, args);
					received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Host.Objects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws for it.
		/// </summary>
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject go in Host.Objects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		[SerializeField] bool m_Enabled = true;
		public bool enabled {
			get { return m_Enabled; }
			set { m_Enabled = value; Host.Refresh(gameObject); }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;

		public void Invoke(string methodName, float time) { Host.invokes.Add(new Host.Invocation(this, methodName, time, -1)); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Host.invokes.Add(new Host.Invocation(this, methodName, time, repeatRate));
		}
		public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return Host.invokes.Exists(i => i.target == this && i.method == methodName); }

		/// <summary>Runs to the first yield now; each frame after, unless it waits for a WWW that is not done.</summary>
		public void StartCoroutine(IEnumerator routine) {
			// Returns nothing, so a started routine cannot be stopped on its own. Unity returns a
			// Coroutine that can be passed to StopCoroutine.
			if (routine.MoveNext()) Host.coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(this, routine));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component {
		Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();
		Quaternion localRotation_ = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation { get { return localRotation_; } set { localRotation_ = value.normalized; } }
		internal Vector3 lossyScale { get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); } }

		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.position + parent_.rotation * Vector3.Scale(parent_.lossyScale, localPosition); }
			set {
				if (parent_ == null) { localPosition = value; return; }
				Vector3 s = parent_.lossyScale, p = Quaternion.Inverse(parent_.rotation) * (value - parent_.position);
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion rotation {
			get { return parent_ == null ? localRotation_ : parent_.rotation * localRotation_; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value.normalized; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
		public Transform parent {
			get { return parent_; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
				Host.Refresh(gameObject);
			}
		}

		internal void Attach(Transform p) {
			if (parent_ != null) parent_.children.Remove(this);
			else Host.roots.Remove(this);
			parent_ = p;
			if (p != null) p.children.Add(this);
			else Host.roots.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation_ * Quaternion.Euler(eulerAngles); }

		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			double yaw = Math.Atan2(d.x, d.z), pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
		}
	}
}
