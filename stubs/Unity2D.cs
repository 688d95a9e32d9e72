// Stand-in for Unity's 2D physics, camera, input, renderers, audio and particles (UnityEngine). No drawing and no
// real physics: colliders are boxes, a Rigidbody2D only falls, a sound prints "sound: <clip name>".
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Colliders are tested as axis-aligned boxes around their transformed corners. Mouse input
	/// pressed or released through Input shows on the next Driver frame.
	/// </summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 Size => Vector2.one;

		// The box around the rotated, scaled corners.
		internal void Bounds(out Vector2 min, out Vector2 max)
		{
			min = new Vector2(float.MaxValue, float.MaxValue);
			max = new Vector2(float.MinValue, float.MinValue);
			foreach (var (sx, sy) in new[] { (-1, -1), (-1, 1), (1, -1), (1, 1) })
			{
				Vector3 p = transform.TransformPoint(new Vector3(offset.x + sx * Size.x / 2, offset.y + sy * Size.y / 2));
				min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
				max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
			}
		}

		internal bool Contains(Vector2 p)
		{
			Bounds(out Vector2 min, out Vector2 max);
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		}

		internal bool Overlaps(Collider2D o)
		{
			Bounds(out Vector2 a0, out Vector2 a1);
			o.Bounds(out Vector2 b0, out Vector2 b1);
			return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Size => size;
	}

	public class PolygonCollider2D : Collider2D { }

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject => collider.gameObject;
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1;
		public Vector2 velocity;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform => collider?.transform;
	}

	public static class Physics2D
	{
		// Colliders whose bounds hold the point, newest first.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
			Driver.CollidersAt(origin).Select(c => new RaycastHit2D { collider = c }).ToArray();
		/// <summary>
		/// The direction is ignored here and only colliders holding the origin are hit, while Unity
		/// casts a ray along the direction.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => RaycastAll(origin, direction).FirstOrDefault();
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
		float unit => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
			transform.position.x + (p.x - Screen.width / 2f) * unit, transform.position.y + (p.y - Screen.height / 2f) * unit, transform.position.z + p.z);
		public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
			(p.x - transform.position.x) / unit + Screen.width / 2f, (p.y - transform.position.y) / unit + Screen.height / 2f, p.z - transform.position.z);
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		static bool held;
		static int downFrame = -1, upFrame = -1;
		/// <summary>
		/// Only button 0 ever reports in this stub, while Unity also reports the other mouse
		/// buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && downFrame == Driver.frame;
		public static bool GetMouseButtonUp(int button) => button == 0 && upFrame == Driver.frame;
		public static bool GetMouseButton(int button) => button == 0 && held;
		internal static void Press() { held = true; downFrame = Driver.frame + 1; }
		internal static void Release() { if (held) upFrame = Driver.frame + 1; held = false; }
		internal static void Reset() { held = false; downFrame = upFrame = -1; mousePosition = Vector3.zero; }
	}

	public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

	public class SpriteRenderer : Behaviour
	{
		public Color color = Color.white;
		public bool flipX;
		public int sortingOrder;
		public SpriteMaskInteraction maskInteraction;
	}

	public class LineRenderer : Behaviour
	{
		public Vector3[] positions = new Vector3[0];
		public int positionCount { get => positions.Length; set => System.Array.Resize(ref positions, value); }
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float until = -1;
		public bool isPlaying => Time.time < until;
		public void Play()
		{
			Driver.Output("sound: " + clip?.name);
			until = Time.time + (clip?.length ?? 0);
		}
		public void Stop() => until = -1;
	}

	// Plays for its duration from when it is created.
	public class ParticleSystem : Component
	{
		public float duration = 1;
		readonly float start = Time.time;
		public bool isPlaying => Time.time < start + duration;
		public bool IsAlive(bool withChildren = true) => isPlaying;
	}
}
