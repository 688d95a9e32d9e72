using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
	public enum MouseEventType
	{
		DOWN,
		UP,
		CLICK,
		ENTER,
		EXIT,
		MouseDown = DOWN,
		MOUSE_DOWN = DOWN
	}

	/// <summary>Base of the components that receive mouse events from the MouseEventProccessor.
	/// The object carrying one needs a Collider2D.</summary>
	public abstract class MouseEventReceiver : MonoBehaviour
	{
		protected void Awake()
		{
			_ = MouseEventProccessor.Instance;
		}

		internal abstract void Raise(MouseEventType type);
	}

	/// <summary>Mouse events of this object, with the object.</summary>
	public class MouseEventSystem : MouseEventReceiver
	{
		public event UnityAction<GameObject, MouseEventType> MouseEvent;

		internal override void Raise(MouseEventType type)
		{
			MouseEvent?.Invoke(gameObject, type);
		}
	}

	/// <summary>Mouse events of this object, with its component of type T.</summary>
	public class GenericMouseEvent<T> : MouseEventReceiver where T : Component
	{
		public event UnityAction<T, MouseEventType> MouseEvent;

		internal override void Raise(MouseEventType type)
		{
			MouseEvent?.Invoke(GetComponent<T>(), type);
		}
	}

	public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence> { }

	/// <summary>Each frame finds the topmost collider under the mouse that carries a MouseEventReceiver and
	/// sends it DOWN on press, UP on release, CLICK on a release over the object pressed; with
	/// captureMouseMouveEvents also ENTER/EXIT. Topmost = highest sortingOrder, then the newest object.</summary>
	public class MouseEventProccessor : MonoBehaviour
	{
		public bool captureEvents = true;
		public bool captureMouseMouveEvents;

		static MouseEventProccessor instance;
		MouseEventReceiver pressed, hovered;

		public static MouseEventProccessor Instance
		{
			get
			{
				if (instance == null)
					instance = new GameObject("MouseEventProccessor").AddComponent<MouseEventProccessor>();
				return instance;
			}
		}

		void Update()
		{
			if (!captureEvents)
				return;
			Camera cam = Camera.main;
			if (cam == null)
				return;
			Vector3 world = cam.ScreenToWorldPoint(UnityEngine.Input.mousePosition);
			MouseEventReceiver top = FindTop(new Vector2(world.x, world.y));

			if (captureMouseMouveEvents && top != hovered)
			{
				if (hovered != null)
					hovered.Raise(MouseEventType.EXIT);
				hovered = top;
				if (top != null)
					top.Raise(MouseEventType.ENTER);
			}
			if (UnityEngine.Input.GetMouseButtonDown(0))
			{
				pressed = top;
				if (top != null)
					top.Raise(MouseEventType.DOWN);
			}
			if (UnityEngine.Input.GetMouseButtonUp(0))
			{
				if (top != null)
				{
					top.Raise(MouseEventType.UP);
					if (top == pressed)
						top.Raise(MouseEventType.CLICK);
				}
				pressed = null;
			}
		}

		static MouseEventReceiver FindTop(Vector2 point)
		{
			MouseEventReceiver best = null;
			int bestOrder = 0;
			foreach (RaycastHit2D hit in Physics2D.RaycastAll(point, Vector2.zero))
			{
				Collider2D col = hit.collider;
				if (col == null || !col.enabled || !col.gameObject.activeInHierarchy)
					continue;
				MouseEventReceiver r = col.GetComponent<MouseEventReceiver>();
				if (r == null || !r.enabled)
					continue;
				int order = SortingOrder(col.gameObject);
				if (best == null || order > bestOrder || (order == bestOrder && r.gameObject.GetInstanceID() > best.gameObject.GetInstanceID()))
				{
					best = r;
					bestOrder = order;
				}
			}
			return best;
		}

		static int SortingOrder(GameObject go)
		{
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			if (sr != null)
				return sr.sortingOrder;
			int order = 0;
			bool any = false;
			foreach (SpriteRenderer child in go.GetComponentsInChildren<SpriteRenderer>())
			{
				if (!any || child.sortingOrder > order)
					order = child.sortingOrder;
				any = true;
			}
			return order;
		}
	}

	/// <summary>Passes on this object's trigger and collision entries.</summary>
	public class ColliderEventSystem : MonoBehaviour
	{
		public event UnityAction<ColliderEventSystem, Collider2D> TriggerEntered;
		public event UnityAction<ColliderEventSystem, Collider2D> ColliderEntered;

		void OnTriggerEnter2D(Collider2D other)
		{
			TriggerEntered?.Invoke(this, other);
		}

		void OnCollisionEnter2D(Collision2D collision)
		{
			ColliderEntered?.Invoke(this, collision.collider);
		}
	}

	/// <summary>Something that tells when its particle system is done.</summary>
	public class ParticleSystemEvent : MonoBehaviour
	{
		public event UnityAction<ParticleSystemEvent> ParticleSystemDone;

		protected void RaiseParticleSystemDone()
		{
			ParticleSystemDone?.Invoke(this);
		}
	}
}
