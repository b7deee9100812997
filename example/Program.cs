// The start: builds a scene, runs the frame loop and plays the host's part on typed commands
// (see README.md). Objects are found by name, or by "parent/child".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
	public static void Main(string[] args) {
		Scenes.Start(args.Length > 0 ? args[0] : "menu");
		// The first frame (and with it every Start) waits for the first command that is not a stored value.
		bool started = false;
		string line;
		while (!Application.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string first = line.Trim().Split(' ')[0];
			if (!started && first != "pref" && first != "prefs") { Host.Frame(); started = true; }
			string answer = Run(line);
			if (answer != "") Console.WriteLine(answer);
		}
	}

	static readonly IFormatProvider inv = CultureInfo.InvariantCulture;
	/// <summary>The words each command needs, its own name included.</summary>
	static readonly Dictionary<string, int> counts = new Dictionary<string, int> {
		{ "wait", 2 }, { "key", 2 }, { "tilt", 2 }, { "show", 2 }, { "pref", 3 }, { "swipe", 3 }, { "drag", 4 } };

	/// <summary>Runs one command; the answer is empty for those that only act.</summary>
	public static string Run(string line) {
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		int words;
		if (counts.TryGetValue(w[0], out words) && w.Length < words) return "missing argument: " + line;
		GameObject go = w.Length > 1 ? Find(w[1]) : null;
		switch (w[0]) {
			case "wait":
				Host.Run(float.Parse(w[1], inv));
				return "";
			case "pref":
				int i;
				float f;
				if (int.TryParse(w[2], out i)) PlayerPrefs.SetInt(w[1], i);
				else if (float.TryParse(w[2], NumberStyles.Float, inv, out f)) PlayerPrefs.SetFloat(w[1], f);
				else PlayerPrefs.SetString(w[1], w[2]);
				return "";
			case "prefs":
				return string.Join("\n", PlayerPrefs.values.Select(p => p.Key + " = " + Format(p.Value)));
			case "key":
				Input.keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				break;
			case "tilt":
				Input.acceleration = new Vector3(float.Parse(w[1], inv), 0, 0);
				break;
			case "release":
				int finger = w.Length > 1 ? int.Parse(w[1]) : 0;
				Touch(finger, Input.touches.Find(t => t.fingerId == finger).position, TouchPhase.Ended);
				break;
			case "show":
				return go == null ? "no object " + w[1] : Show(go);
			default:
				if (go == null || !go.activeInHierarchy) return w.Length > 1 ? "no active object " + w[1] : "unknown command: " + line;
				return Act(w, go);
		}
		Host.Frame();
		return "";
	}

	static string Act(string[] w, GameObject go) {
		Vector2 at = Screen(go);
		switch (w[0]) {
			case "click":
				go.SendMessage(w.Length > 2 ? w[2] : "OnClick", w.Length > 3 ? w[3] : null);
				break;
			case "press":
				Touch(w.Length > 2 ? int.Parse(w[2]) : 0, at, TouchPhase.Began);
				break;
			case "swipe":
			case "drag":
				float dx = w[0] == "drag" ? float.Parse(w[2], inv) : 0, dy = float.Parse(w[w.Length - 1], inv);
				// A drag starts above the object's centre, so that it turns what it moves round.
				if (w[0] == "drag") at.y += 40;
				Touch(9, at, TouchPhase.Began);
				Host.Frame();
				for (int step = 1; step <= 5; step++) {
					Touch(9, new Vector2(at.x + dx * step / 5, at.y + dy * step / 5), step == 5 ? TouchPhase.Ended : TouchPhase.Moved);
					Host.Frame();
				}
				return "";
			case "hit":
			case "leave":
				Meet(go, w[0] == "hit");
				break;
			default:
				return "unknown command: " + string.Join(" ", w);
		}
		Host.Frame();
		return "";
	}

	/// <summary>An active object of that name (or path, or tag), else an inactive one.</summary>
	public static GameObject Find(string name) {
		string[] path = name.Split('/');
		GameObject found = null;
		foreach (GameObject go in Host.Objects()) {
			Transform t = go.transform;
			bool match = true;
			for (int i = path.Length - 1; i >= 0 && match; i--, t = t == null ? null : t.parent)
				match = t != null && t.name == path[i];
			if ((match || go.tag == name) && (found == null || go.activeInHierarchy && !found.activeInHierarchy)) found = go;
		}
		return found;
	}

	static Vector2 Screen(GameObject go) {
		Camera cam = NGUITools.FindCameraForLayer(go.layer) ?? Camera.main;
		return cam == null ? (Vector2)go.transform.position : (Vector2)cam.WorldToScreenPoint(go.transform.position);
	}

	static void Touch(int finger, Vector2 position, TouchPhase phase) {
		Input.touches.RemoveAll(t => t.fingerId == finger);
		Input.touches.Add(new Touch { fingerId = finger, position = position, phase = phase });
	}

	/// <summary>The car meets or leaves the object, as Unity tells both sides: trigger messages where
	/// one collider is a trigger, collision messages to the car's body where neither is.</summary>
	static void Meet(GameObject target, bool enter) {
		GameObject carObj = GameObject.FindWithTag("car");
		Collider other = target.GetComponent<Collider>() ?? Host.Objects().Where(o => o.transform.parent == target.transform)
			.Select(o => o.GetComponent<Collider>()).FirstOrDefault(c => c != null);
		if (carObj == null || other == null) return;
		var quiet = SendMessageOptions.DontRequireReceiver;
		// The car's trigger is larger than its body: trigger messages come first.
		foreach (GameObject part in Host.Objects().Where(o => o == carObj || IsChildOf(o, carObj)).OrderBy(o => o.GetComponent<Collider>() is BoxCollider b && !b.isTrigger)) {
			Collider own = part.GetComponent<Collider>();
			if (own == null || own is WheelCollider || own.isTrigger && other.isTrigger) continue;
			if (own.isTrigger || other.isTrigger) {
				string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
				part.SendMessage(message, other, quiet);
				other.gameObject.SendMessage(message, own, quiet);
			}
			else {
				string message = enter ? "OnCollisionEnter" : "OnCollisionExit";
				carObj.SendMessage(message, new Collision { gameObject = other.gameObject, collider = other }, quiet);
				other.gameObject.SendMessage(message, new Collision { gameObject = carObj, collider = own }, quiet);
			}
		}
	}

	static bool IsChildOf(GameObject go, GameObject parent) {
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			if (t == parent.transform) return true;
		return false;
	}

	/// <summary>The object's state, position, and its components' public values.</summary>
	public static string Show(GameObject go) {
		var sb = new StringBuilder(go.name + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position
			+ " rotation " + go.transform.rotation + " scale " + go.transform.localScale);
		foreach (Component c in go.GetComponents<Component>().Skip(1)) {
			sb.Append("\n  " + c.GetType().Name + ":");
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
				var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
				foreach (FieldInfo f in t.GetFields(flags)) sb.Append(" " + f.Name + "=" + Format(f.GetValue(c)));
				foreach (PropertyInfo p in t.GetProperties(flags))
					if (p.GetIndexParameters().Length == 0) sb.Append(" " + p.Name + "=" + Format(p.GetValue(c)));
			}
		}
		return sb.ToString();
	}

	static string Format(object v) {
		if (v is Object) return (Object)v ? ((Object)v).name : "null";
		if (v == null) return "null";
		if (v is float) return ((float)v).ToString("0.###", inv);
		if (v is IList) return "[" + string.Join(", ", ((IList)v).Cast<object>().Select(Format)) + "]";
		return Convert.ToString(v, inv);
	}
}
