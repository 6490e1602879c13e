// Stand-in for the Unity engine: math, physics, cameras, sound, animation, the Android bridge and UI.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class SerializeField : Attribute { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => default;
		public float magnitude => MathF.Sqrt(Dot(this, this));
		public Vector3 normalized => this * (1 / magnitude);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 MoveTowards(Vector3 a, Vector3 b, float d)
		{
			var v = b - a;
			float m = v.magnitude;
			return m <= d ? b : a + v * (d / m);
		}
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		static Quaternion Axis(float deg, float i, float j, float k)
		{
			float h = deg * MathF.PI / 360, s = MathF.Sin(h);
			return new(i * s, j * s, k * s, MathF.Cos(h));
		}
		public static Quaternion Euler(Vector3 e) => Axis(e.y, 0, 1, 0) * Axis(e.x, 1, 0, 0) * Axis(e.z, 0, 0, 1);
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Math.Clamp(t, 0, 1);
			var q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
			float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new(q.x / n, q.y / n, q.z / n, q.w / n);
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new(r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public static class Random
	{
		public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
		public static float value => System.Random.Shared.NextSingle();
	}

	public class SphereCollider : Component { public float radius = 0.5f; }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		/// <summary>
		/// The whole force over mass goes into velocity at once; Unity's default force mode spreads
		/// it over a physics step.
		/// </summary>
		public void AddForce(Vector3 f) => velocity = velocity + f * (1 / mass);
	}

	public struct RaycastHit
	{
		public SphereCollider collider;
		public Rigidbody rigidbody;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>
		/// Only active sphere colliders are tested here; Unity tests every collider.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			var d = direction.normalized;
			foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
			{
				var s = g.GetComponent<SphereCollider>();
				if (s == null) continue;
				var c = s.transform.position - origin;
				float t = Vector3.Dot(c, d), h = s.radius * s.radius - Vector3.Dot(c, c) + t * t, dist = t - MathF.Sqrt(h);
				if (h >= 0 && dist >= 0 && dist <= maxDistance && (hit.collider == null || dist < hit.distance))
					hit = new RaycastHit { collider = s, rigidbody = g.GetComponent<Rigidbody>(), distance = dist };
			}
			return hit.collider != null;
		}
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;
		public static Camera main => Engine.objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();
	}

	public class AudioClip { public string name; }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop, isPlaying;
		public float pitch = 1;
		/// <summary>
		/// Only sets a flag that never clears by itself; in Unity a non-looping clip stops playing
		/// at its end.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AnimationClip
	{
		public string name;
		public float length;
	}

	public class Animation : Component
	{
		public AnimationClip clip;
		Dictionary<string, AnimationClip> clips = new();
		float end = -1;
		public void AddClip(AnimationClip c, string n) => clips[n] = c;
		/// <summary>
		/// Nothing is animated; only an end time is kept, so isPlaying turns false after the clip's
		/// length.
		/// </summary>
		public void Play() => end = Time.timeSinceLevelLoad + clip.length;
		public void Play(string n) => end = Time.timeSinceLevelLoad + clips[n].length;
		public void Stop() => end = -1;
		public bool isPlaying => Time.timeSinceLevelLoad < end;
	}

	// The Android activity and its ad service can't be had here: a call is printed and kept, nothing is shown.
	public class AndroidJavaObject : IDisposable
	{
		public static string last;
		public void Call(string method, params object[] args) => Debug.Log(last = string.Join(" ", args.Prepend(method)));
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
		/// <summary>
		/// Returns a new object instead of reading the Java static field as Unity does.
		/// </summary>
		public T GetStatic<T>(string field) where T : new() => new();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction listeners;
		public void AddListener(UnityAction a) => listeners += a;
		public void Invoke() => listeners?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public bool interactable = true;
		public UnityEvent onClick = new();
	}

	public class Text : Component { }

	public class Image : Component { }
}
