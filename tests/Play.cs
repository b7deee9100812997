using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as a new start would and types its commands.</summary>
static class Play {
	static StringWriter output;

	static Play() {
		// No download leaves this machine: a closed local port answers at once.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
	}

	/// <summary>Stored values ("KEY VALUE"), then the scene; its scripts start on the first command.</summary>
	public static void Start(string scene, params string[] prefs) {
		PlayerPrefs.DeleteAll();
		Screen.width = 1280;
		foreach (string p in prefs) Program.Run("pref " + p);
		foreach (string f in new[] { "_isUpdating", "created", "_instance" })
			typeof(WebSettings).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		output = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(output));
		Scenes.Start(scene);
	}

	public static void Do(params string[] commands) {
		foreach (string c in commands) Program.Run(c);
	}

	public static string Log { get { return output.ToString(); } }
	public static GameObject Obj(string name) { return Program.Find(name); }
	public static T Get<T>(string name) where T : class { return Obj(name).GetComponent<T>(); }
	public static bool Active(string name) { return Obj(name).activeSelf; }
	public static int Pref(string key) { return PlayerPrefs.GetInt(key); }

	public static object Field(object target, string name) {
		return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}
	public static void SetField(object target, string name, object value) {
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}
}
