// Stand-in for the Unity engine's object model and player loop (UnityEngine: Object, GameObject, Component,
// Transform, MonoBehaviour, coroutines) plus Driver, the small static class a host uses to build, load and run a
// scene and to press the mouse. A plain stand-in that lets the game scripts run headless; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Every GameObject registers itself in Driver's static object and root lists, and Instantiate,
	/// Destroy, Find and coroutines all go through Driver. Destroy only queues the object with a
	/// due time. A coroutine runs at once to its first yield and is then resumed by Driver each
	/// frame when Ready holds.
	/// </summary>
	public class Object
	{
		static int lastId;
		readonly int id = ++lastId;
		internal bool destroyed;
		string objName = "";
		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;
		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) && Dead(b) ? a is null || b is null || ReferenceEquals(a, b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => id;
		public override string ToString() => $"{name} ({GetType().FullName})";

		public static T Instantiate<T>(T original) where T : Object => Driver.Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Driver.Clone(original, position, rotation, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Driver.Clone(original, null, null, parent);
		public static void Destroy(Object obj, float t = 0) { if (obj) Driver.destroys.Add((obj, Time.time + t)); }
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Driver.objects.Where(g => g.activeInHierarchy && !g.destroyed).SelectMany(g => g.comps).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true;
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws when a tag is assigned
		/// that is not defined in the tag manager.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { go = this };
			comps.Add(transform);
			Driver.objects.Add(this);
			Driver.roots.Add(transform);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			if (value) Driver.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (Driver.loaded && activeInHierarchy && c is MonoBehaviour m) Driver.Awake(m);
			return c;
		}

		public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
		public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
		/// <summary>
		/// An undefined tag gives an empty array here, while Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Driver.objects.Where(g => g.tag == tag && g.activeInHierarchy && !g.destroyed).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<T>() is T c && c != null) return c;
			return default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			void Walk(Transform t)
			{
				if (!includeInactive && !t.gameObject.activeInHierarchy) return;
				found.AddRange(t.gameObject.comps.OfType<T>());
				foreach (Transform k in t.kids) Walk(k);
			}
			Walk(transform);
			return found.ToArray();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		float localZ;

		public Transform parent { get => parentT; set => SetParent(value); }
		public Transform root => parentT == null ? this : parentT.root;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();
		float parentZ => parentT == null ? 0 : parentT.rotation.eulerAngles.z;
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		public Quaternion localRotation { get => Quaternion.Euler(0, 0, localZ); set => localZ = value.eulerAngles.z; }
		public Quaternion rotation { get => Quaternion.Euler(0, 0, parentZ + localZ); set => localZ = value.eulerAngles.z - parentZ; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Only z is applied; x and y are ignored, unlike Unity, which rotates about all three
		/// axes.
		/// </summary>
		public void Rotate(float x, float y, float z) => localZ += z;

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Vector3 TransformPoint(Vector3 p) => position + Turn(Vector3.Scale(lossyScale, p), rotation.eulerAngles.z);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Turn(p - position, -rotation.eulerAngles.z), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
		static Vector3 Turn(Vector3 v, float deg)
		{
			float a = deg * Mathf.PI / 180, c = Mathf.Cos(a), s = Mathf.Sin(a);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		List<Transform> siblings => parentT == null ? Driver.roots : parentT.kids;
		public int GetSiblingIndex() => siblings.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			var s = siblings;
			s.Remove(this);
			s.Insert(Math.Clamp(index, 0, s.Count), this);
		}
		public void SetAsLastSibling() => SetSiblingIndex(siblings.Count);

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			siblings.Remove(this);
			parentT = p;
			siblings.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		/// <summary>
		/// This stub starts the routine even when the GameObject is inactive, where Unity refuses
		/// and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Driver.coroutines.Add(c);
			c.Resume();
			return c;
		}
		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Driver.invokes.Add(new Driver.Timer { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;

		internal bool Ready(bool endOfFrame)
		{
			if (endOfFrame) return wait is WaitForEndOfFrame && frame == Driver.frame;
			if (frame >= Driver.frame && !(wait is WaitForEndOfFrame)) return false;
			return wait switch { WaitForEndOfFrame _ => false, WaitForSeconds _ => Time.time >= until - 1e-4f, Coroutine c => c.done, _ => true };
		}

		internal void Resume()
		{
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				wait = top.Current;
				frame = Driver.frame;
				if (wait is IEnumerator inner) { stack.Push(inner); continue; }
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
				if (wait is WaitForEndOfFrame && Driver.inEndOfFrame) frame++;
				return;
			}
			done = true;
		}
	}
}
