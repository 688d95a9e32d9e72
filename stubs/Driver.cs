// Stand-in for the Unity player: Driver is the small static class a host uses to build a scene, load it, step
// frames and press the mouse. Frame order as in Unity: Start, FixedUpdate, physics contacts, Update, Invoke timers
// and coroutines, end-of-frame coroutines, pending Destroys.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Driver
	{
		public static Action<string> Output = Console.WriteLine;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Transform> roots = new List<Transform>();
		internal static List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Timer> invokes = new List<Timer>();
		internal static bool loaded, inEndOfFrame;
		internal static int frame;
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		internal class Timer { public MonoBehaviour owner; public string method; public float at, rate; }

		/// <summary>Drops the old scene; objects made from now on are the new scene, built with no calls.</summary>
		public static void NewScene()
		{
			foreach (GameObject g in objects) { g.destroyed = true; g.comps.ForEach(c => c.destroyed = true); }
			objects.Clear(); roots.Clear(); destroys.Clear(); coroutines.Clear(); invokes.Clear(); contacts.Clear();
			loaded = false; frame = 0; Time.time = 0;
			Input.Reset();
			DG.Tweening.DOTween.Reset();
		}

		/// <summary>Loads the built scene: Awake on every active object.</summary>
		public static void Load()
		{
			loaded = true;
			foreach (GameObject g in objects.ToList()) AwakeTree(g);
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Step();
		}

		/// <summary>Presses the mouse at a screen point for one frame, then releases it for one frame.</summary>
		public static void Click(Vector3 screenPoint)
		{
			Input.mousePosition = screenPoint;
			Input.Press();
			Step();
			Input.Release();
			Step();
		}

		public static void Step()
		{
			frame++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in Live())
				if (!m.started && m.isActiveAndEnabled) { m.started = true; Call(m, "Start"); }
			// FixedUpdate runs exactly once per frame here, with the frame's deltaTime and no
			// fixed timestep. Unity may run it zero or several times in one frame.
			foreach (MonoBehaviour m in Live()) if (m.started && m.isActiveAndEnabled) Call(m, "FixedUpdate");
			Physics();
			foreach (MonoBehaviour m in Live()) if (m.started && m.isActiveAndEnabled) Call(m, "Update");
			foreach (Timer t in invokes.ToList())
			{
				if (t.owner == null) { invokes.Remove(t); continue; }
				if (Time.time < t.at - 1e-4f) continue;
				if (t.rate < 0) invokes.Remove(t); else t.at += Math.Max(t.rate, Time.deltaTime);
				Call(t.owner, t.method);
			}
			RunCoroutines(false);
			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;
			for (var due = destroys.Where(d => d.at <= Time.time + 1e-4f).ToList(); due.Count > 0; due = destroys.Where(d => d.at <= Time.time + 1e-4f).ToList())
				foreach (var d in due) { destroys.Remove(d); Kill(d.obj); }
		}

		static List<MonoBehaviour> Live() => objects.Where(g => !g.destroyed).SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList();

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (!c.Ready(endOfFrame)) continue;
				c.Resume();
				if (c.done) coroutines.Remove(c);
			}
		}

		internal static void AwakeTree(GameObject g)
		{
			if (!loaded || !g.activeInHierarchy) return;
			foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().ToList()) Awake(m);
			foreach (Transform k in g.transform.kids.ToList()) AwakeTree(k.gameObject);
		}

		internal static void Awake(MonoBehaviour m)
		{
			if (m.awoken) return;
			m.awoken = true;
			Call(m, "Awake");
		}

		// Messages are found by name on the most derived class, public or not.
		internal static void Call(MonoBehaviour m, string message, params object[] args)
		{
			for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				if (mi == null) continue;
				try { mi.Invoke(m, args); }
				catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
				return;
			}
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is Component c && !(o is Transform))
			{
				if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
				c.go.comps.Remove(c);
				c.destroyed = true;
				return;
			}
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			foreach (Transform k in g.transform.kids.ToList()) Kill(k.gameObject);
			foreach (MonoBehaviour m in g.comps.OfType<MonoBehaviour>().Where(m => m.awoken)) Call(m, "OnDestroy");
			g.transform.parent?.kids.Remove(g.transform);
			roots.Remove(g.transform);
			objects.Remove(g);
			g.destroyed = true;
			g.comps.ForEach(x => x.destroyed = true);
		}

		// Instantiate: copies the whole hierarchy, public and [SerializeField] fields, and points references into
		// the copied hierarchy at their copies; placed before its Awake runs.
		internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
		{
			GameObject src = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, map);
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				CopyFields(pair.Key, pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.transform.position = position ?? (parent != null ? copy.transform.position : src.transform.position);
			copy.transform.rotation = rotation ?? (parent != null ? copy.transform.rotation : src.transform.rotation);
			AwakeTree(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, active = src.active };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.comps.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform k in src.transform.kids)
				CopyTree(k.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case Object o: return map.TryGetValue(o, out Object c) ? c : o;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
					return arr;
				case System.Collections.IList l when v.GetType().IsGenericType:
					var list = (System.Collections.IList)Activator.CreateInstance(v.GetType());
					foreach (object x in l) list.Add(Remap(x, map));
					return list;
				case object s when !(s is string) && !s.GetType().IsValueType && s.GetType().IsDefined(typeof(SerializableAttribute)):
					object n = Activator.CreateInstance(s.GetType(), true);
					CopyFields(s, n, map);
					return n;
				// Other reference values end up shared by the original and the copy, and public
				// fields marked NonSerialized are copied too. Unity's Instantiate copies only
				// serialized data, so such fields keep their initial values there.
				default: return v;
			}
		}

		static List<Collider2D> Colliders() =>
			objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.comps).OfType<Collider2D>().Where(c => c.enabled).ToList();

		internal static Collider2D[] CollidersAt(Vector2 p) => Colliders().Where(c => c.Contains(p)).Reverse().ToArray();

		// Falling bodies (gravity), then contacts: a pair of colliders that starts to overlap sends Enter messages.
		static void Physics()
		{
			List<Collider2D> cols = Colliders();
			foreach (Rigidbody2D rb in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).OfType<Rigidbody2D>().ToList())
			{
				Collider2D box = rb.GetComponent<Collider2D>();
				if (box == null || rb.gravityScale == 0) continue;
				box.Bounds(out Vector2 min, out Vector2 max);
				bool Held(float x) => cols.Any(c => c != box && !c.isTrigger && c.transform.root != box.transform.root && c.Contains(new Vector2(x, min.y)));
				// Gravity here is a fixed 9.81 downwards times gravityScale, not
				// Physics2D.gravity. A falling body only stops when both its bottom corners lie
				// inside another solid collider, with no push-out or bounce as in Unity's physics.
				if (Held(min.x) && Held(max.x)) { rb.velocity = Vector2.zero; continue; }
				rb.velocity.y -= 9.81f * rb.gravityScale * Time.deltaTime;
				rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					// Unlike Unity, a contact needs no Rigidbody2D on either collider. Only Enter
					// messages are sent, on the first frame of an overlap, with no Stay or Exit
					// messages.
					if (a.transform.root == b.transform.root || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (contacts.Contains((a, b))) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					Contact(a, b, trigger);
					Contact(b, a, trigger);
				}
			contacts = now;
		}

		static void Contact(Collider2D self, Collider2D other, bool trigger)
		{
			var targets = new List<GameObject> { self.gameObject };
			Rigidbody2D rb = self.GetComponentInParent<Rigidbody2D>();
			if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
			foreach (MonoBehaviour m in targets.SelectMany(g => g.comps).OfType<MonoBehaviour>().ToList())
				if (trigger) Call(m, "OnTriggerEnter2D", other);
				else Call(m, "OnCollisionEnter2D", new Collision2D { collider = other });
		}
	}
}
