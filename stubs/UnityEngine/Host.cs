// Stand-in for the Unity engine (not Unity's code): the player loop. The host registers scene
// builders, loads a scene and runs frames in real time: the plain physics step, Awake, OnEnable,
// Start, Update, Invoke, coroutines, LateUpdate, then Destroy and a requested level load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine {
	public static class Host {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<Transform> roots = new List<Transform>();
		internal static readonly HashSet<GameObject> keep = new HashSet<GameObject>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		internal static string pendingLevel;
		static bool loading;
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static double lastFrame;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal class Invocation {
			public MonoBehaviour target;
			public string method;
			public float due, rate;
			public Invocation(MonoBehaviour target, string method, float delay, float rate) {
				this.target = target; this.method = method; due = Time.time + delay; this.rate = rate;
			}
		}

		public static IEnumerable<GameObject> Objects() {
			foreach (Transform root in roots.ToArray())
				foreach (GameObject go in root.gameObject.Tree())
					yield return go;
		}

		/// <summary>Clears everything, kept objects too, and builds the scene.</summary>
		public static void Start(string level) {
			keep.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			Load(level);
		}

		internal static void Load(string level) {
			pendingLevel = null;
			if (!scenes.ContainsKey(level)) {
				Debug.Log("Level '" + level + "' couldn't be loaded");
				return;
			}
			Debug.Log("Loading level " + level);
			foreach (Transform root in roots.ToArray())
				if (!keep.Contains(root.gameObject)) DestroyNow(root.gameObject);
			loading = true;
			scenes[level]();
			loading = false;
			Application.loadedLevelName = level;
			foreach (Transform root in roots.ToArray()) Refresh(root.gameObject);
		}

		/// <summary>Runs frames for that many seconds of real time.</summary>
		public static void Run(float seconds) {
			double end = clock.Elapsed.TotalSeconds + seconds;
			do {
				Frame();
				Thread.Sleep(10);
			} while (clock.Elapsed.TotalSeconds < end);
		}

		public static void Frame() {
			double now = clock.Elapsed.TotalSeconds;
			Time.deltaTime = lastFrame == 0 ? 0.02f : (float)(now - lastFrame);
			Time.time += Time.deltaTime;
			lastFrame = now;
			// Physics advances once per frame by that frame's own deltaTime. Unity instead steps
			// physics at a fixed timestep, which can run several times in one frame or not at all.
			Physics.Step(Time.deltaTime);
			var scripts = new List<MonoBehaviour>();
			foreach (GameObject go in Objects())
				foreach (Component c in go.components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).live) scripts.Add((MonoBehaviour)c);
			foreach (MonoBehaviour s in scripts)
				if (s.live && !s.started) { s.started = true; CallByName(s, "Start"); }
			foreach (MonoBehaviour s in scripts)
				if (s.live) CallByName(s, "Update");
			foreach (Invocation i in invokes.ToArray()) {
				if (i.due > Time.time) continue;
				if (i.rate < 0) invokes.Remove(i);
				else i.due += i.rate;
				Call(i.target, FindMethod(i.target.GetType(), i.method, false), null);
			}
			// Any yielded value other than a WWW that is still downloading resumes the routine on
			// the next frame. Unlike in Unity, a nested coroutine or a timed wait does not hold it
			// back here.
			foreach (var c in coroutines.ToArray()) {
				WWW www = c.Value.Current as WWW;
				if (www != null && !www.isDone) continue;
				// A coroutine stops as soon as its script is not live, so disabling the script
				// ends it. Unity keeps a disabled script's coroutines running and stops them only
				// when the object is deactivated or destroyed.
				if (!c.Key.live || !c.Value.MoveNext()) coroutines.Remove(c);
			}
			foreach (MonoBehaviour s in scripts)
				if (s.live) CallByName(s, "LateUpdate");
			Input.EndFrame();
			foreach (GameObject go in destroyQueue.ToArray()) DestroyNow(go);
			destroyQueue.Clear();
			if (pendingLevel != null) Load(pendingLevel);
		}

		static void DestroyNow(GameObject go) {
			if (go.destroyed) return;
			var tree = new List<GameObject>(go.Tree());
			foreach (GameObject x in tree) {
				x.destroyed = true;
				foreach (Component c in x.components) c.destroyed = true;
			}
			Refresh(go);
			foreach (GameObject x in tree)
				foreach (Component c in x.components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) CallByName((MonoBehaviour)c, "OnDestroy");
			keep.Remove(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			else roots.Remove(go.transform);
			invokes.RemoveAll(i => i.target.destroyed);
			coroutines.RemoveAll(c => c.Key.destroyed);
		}

		/// <summary>Brings the scripts of the object and its children in line with their state:
		/// Awake once when first active, OnEnable and OnDisable as they go live or stop.</summary>
		internal static void Refresh(GameObject root) {
			foreach (GameObject go in root.Tree()) {
				bool active = !loading && !go.destroyed && go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (ReferenceEquals(mb, null)) continue;
					if (active && !mb.awoken) { mb.awoken = true; CallByName(mb, "Awake"); }
					bool on = active && mb.enabled;
					if (on != mb.live) {
						mb.live = on;
						CallByName(mb, on ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, bool withArgument) {
			string key = type.FullName + "." + name + withArgument;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					int n = m.GetParameters().Length;
					if (m.Name != name || n > 1) continue;
					if (found == null || n == (withArgument ? 1 : 0)) found = m;
				}
			}
			return methods[key] = found;
		}

		static void CallByName(MonoBehaviour mb, string name) {
			MethodInfo m = FindMethod(mb.GetType(), name, false);
			// A Start declared to return IEnumerator is invoked, but the returned enumerator is
			// dropped, so its body never runs. Unity runs such a Start as a coroutine.
			if (m != null && m.GetParameters().Length == 0) Call(mb, m, null);
		}

		/// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
		internal static void Call(object target, MethodInfo m, object[] args) {
			if (m == null) return;
			try {
				m.Invoke(target, args);
			}
			catch (TargetInvocationException e) {
				Debug.Log(e.InnerException.ToString());
			}
		}
	}

	public static class Time {
		public static float deltaTime, time;
	}
}
