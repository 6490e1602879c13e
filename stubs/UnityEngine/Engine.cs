// Stand-in for the Unity engine: objects, scripts, the frame loop, time, input and saved prefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static List<GameObject> objects = new();
		static List<(IEnumerator e, float at)> routines = new();

		public static void Frame(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			var due = routines;
			routines = new();
			// Awake and OnEnable run together here, at the first frame the object is active; Unity
			// runs Awake as soon as a script is added to an active object.
			foreach (var b in Live()) if (!b.awake) { b.awake = true; Call(b, "Awake"); Call(b, "OnEnable"); }
			foreach (var b in Live()) if (b.awake && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (var b in Live()) if (b.started) Call(b, "Update");
			foreach (var r in due) if (r.at <= Time.timeSinceLevelLoad) Run(r.e); else routines.Add(r);
			Input.down.Clear();
		}

		public static void Reset()
		{
			objects.Clear();
			routines.Clear();
			Input.held.Clear();
			PlayerPrefs.d = new();
			Time.timeScale = 1;
			Time.timeSinceLevelLoad = 0;
			SceneManagement.SceneManager.last = -1;
		}

		static MonoBehaviour[] Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

		internal static void Run(IEnumerator e)
		{
			bool more = false;
			Try(() => more = e.MoveNext());
			if (more) routines.Add((e, Time.timeSinceLevelLoad + (e.Current is WaitForSeconds w ? w.s : 0)));
		}

		internal static bool Call(object o, string m, object a = null)
		{
			var f = o.GetType().GetMethod(m, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (f != null) Try(() => f.Invoke(o, f.GetParameters().Length > 0 ? new[] { a } : null));
			return f != null;
		}

		public static void Try(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogError(e.GetBaseException()); }
		}
	}

	public class GameObject
	{
		public string name, tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Only the flag changes here, while Unity also calls OnDisable and OnEnable when activity
		/// changes.
		/// </summary>
		public void SetActive(bool value) => active = value;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// A name with slashes is matched whole here, while Unity reads it as a path.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.Find(g => g.name == name && g.activeInHierarchy);

		bool Receive(string m, object a) => components.OfType<MonoBehaviour>().Aggregate(false, (got, c) => Engine.Call(c, m, a) | got);
		bool Broadcast(string m) => transform.kids.Aggregate(Receive(m, null), (got, k) => k.gameObject.Broadcast(m) | got);
		public void SendMessage(string m, object a = null, SendMessageOptions o = 0)
		{
			if (!Receive(m, a) && o == 0) Debug.LogError("SendMessage " + m + " has no receiver!");
		}
		public void BroadcastMessage(string m)
		{
			if (!Broadcast(m)) Debug.LogError("BroadcastMessage " + m + " has no receiver!");
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void SendMessage(string m, object a, SendMessageOptions o) => gameObject.SendMessage(m, a, o);
	}

	public class Transform : Component
	{
		Transform p;
		internal List<Transform> kids = new();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.Euler(Vector3.zero);

		/// <summary>
		/// The child joins the new parent's list but stays in the old one's, and localPosition is
		/// kept; Unity moves it and keeps its world position.
		/// </summary>
		public Transform parent { get => p; set { p = value; value?.kids.Add(this); } }
		public Transform GetChild(int i) => kids[i];
		public int childCount => kids.Count;
		public Transform Find(string n) => kids.Find(k => k.name == n);
		public Quaternion rotation => p == null ? localRotation : p.rotation * localRotation;
		public Vector3 position => p == null ? localPosition : p.position + p.rotation * localPosition;
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		public static void print(object m) => Debug.Log(m);
		public void StartCoroutine(IEnumerator e) => Engine.Run(e);
		public void Invoke(string m, float t) => StartCoroutine(Later(m, t));
		IEnumerator Later(string m, float t)
		{
			yield return new WaitForSeconds(t);
			Engine.Call(this, m);
		}
	}

	public class WaitForSeconds
	{
		internal float s;
		public WaitForSeconds(float s) => this.s = s;
	}

	public static class Time
	{
		public static float timeScale = 1, deltaTime, timeSinceLevelLoad;
	}

	public enum KeyCode { Q }

	public static class Input
	{
		public static HashSet<string> held = new();
		public static HashSet<KeyCode> down = new();
		public static bool GetButton(string b) => held.Contains(b);
		public static float GetAxis(string a) => held.Contains(a) ? 1 : 0;
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
	}

	public static class PlayerPrefs
	{
		const string F = "PlayerPrefs.txt";
		internal static Dictionary<string, object> d;

		public static Dictionary<string, object> all => d ??= File.Exists(F)
			? File.ReadLines(F).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => Convert.ChangeType(p[2], (TypeCode)int.Parse(p[1])))
			: new();
		public static void Save() => File.WriteAllLines(F, all.Select(p => $"{p.Key}\t{(int)Type.GetTypeCode(p.Value.GetType())}\t{p.Value}"));
		static T Get<T>(string k, T v) => all.TryGetValue(k, out var o) && o is T t ? t : v;
		public static int GetInt(string k, int v = 0) => Get(k, v);
		public static float GetFloat(string k, float v = 0) => Get(k, v);
		public static string GetString(string k, string v = "") => Get(k, v);
		public static void SetInt(string k, int v) => all[k] = v;
		public static void SetFloat(string k, float v) => all[k] = v;
		public static void SetString(string k, string v) => all[k] = v;
		public static bool HasKey(string k) => all.ContainsKey(k);
		public static void DeleteKey(string k) => all.Remove(k);
		public static void DeleteAll() => all.Clear();
	}

	public static class Debug
	{
		public static void Log(object m) => Console.WriteLine(m);
		public static void LogError(object m) => Console.WriteLine(m);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static int last = -1;
		/// <summary>
		/// Only logs and records the index, unlike Unity, which loads the scene.
		/// </summary>
		public static void LoadScene(int i) => Debug.Log("LoadScene " + (last = i));
	}
}
