using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class ZumaObject : ObjectSequence
{
	public float speed = 0.5f;
	public Transform target;
	public bool isMoving;
	public float behindTargetDistance;
	public float minDistance = 1.2f;

	public bool canClick = false;


	public event UnityAction<ZumaObject, ZumaObject> OnObjectClick;
	public event UnityAction<ZumaObject> OnBad;

	public void Awake()
	{
		if (Application.isPlaying)
		{
			// Every object starts toward the first path point. ZumaPath.instance must be set
			// before this.
			target = ZumaPath.instance.pathes[0].pointToObject;
			isMoving = true;
		}

	
	}

	// Use this for initialization
	public void Start()
	{
		if (Application.isPlaying)
		{
			// Handlers go on CurrentChild, so the child index must be set before Start. The
			// controller sets it right after Instantiate.
			CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += OnZumaObjectClick;
			CurrentChild.AddComponent<ColliderEventSystem>().TriggerEntered += ZumaObject_TriggerEntered;
		}
	}

	private void ZumaObject_TriggerEntered(ColliderEventSystem eventTarget, Collider2D other)
	{
		// An object becomes clickable only after its child enters a trigger tagged "wall".
		if (other.tag == "wall")
			canClick = true;
	}

	void OnZumaObjectClick(GameObject target, MouseEventType type)
	{
		//I added the 'canClick' var to this code. Before firstime creating the object, he's canClick value
		//a collider have need triggered and then called the colliderevent system 
		//to set the value on true

		if (type == MouseEventType.CLICK && canClick)
			if (ZumaGameController.instance.spawnedZumaObjects.Count > 2)
			{
				// The list is appended in spawn order, so the last entry is the newest object.
				// That one is never handled.
				int index = ZumaGameController.instance.spawnedZumaObjects.IndexOf(this);

				int last_index = ZumaGameController.instance.spawnedZumaObjects.Count - 1;
				ZumaObject targetToDestroy = null;

				//check the front object ie: index - 1 = newIndex
				ZumaObject front = null;

				//check the behind object ie: index + 1 = newIndex
				ZumaObject behind = null;

				//don't allow the objects that are last in the list, they're are the first and second created
				if (index < last_index)
				{
					if (index > 0)
						front = ZumaGameController.instance.spawnedZumaObjects[index - 1];


					behind = ZumaGameController.instance.spawnedZumaObjects[index + 1];

					bool allowedToDestroy = false;

					// A match in front wins. The object behind is checked only if the front one
					// differs.
					if (front != null)
						if (front.CurrentChildIndex == this.CurrentChildIndex)
						{
							Debug.Log("The object in the front is similar!");
							allowedToDestroy = true;
							targetToDestroy = front;

						}
						else Debug.Log("Front object is different!");



					
					if (behind != null && !allowedToDestroy)
						if (behind.CurrentChildIndex == this.CurrentChildIndex)
						{
							Debug.Log("The object in the back is similar!");
							allowedToDestroy = true;
							targetToDestroy = behind;

						}
						else Debug.Log("Behind object is different!");
					


					// Both are locked so the pair cannot be clicked again while it flies to the
					// fir slots.
					if (allowedToDestroy)
					{
						//OnEvent
						canClick = false;
						targetToDestroy.canClick = false;
						if (OnObjectClick != null)
							OnObjectClick(this, targetToDestroy);
					}
					else if (OnBad != null)
						OnBad(this);

				}
			}
	}


	// Update is called once per frame
	public void Update()
	{
		if (Application.isPlaying)
			Move();
	}

	void Move()
	{
		if (isMoving)
		{

			// Moves at speed units per second. Within 0.1 of a point it heads for the next one. At
			// the end of the path it destroys itself.
			transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);

			if (Vector2.Distance(transform.position, target.position) < 0.1f)
			{
				var newTarget = ZumaPath.instance.FindNextPoint(target);
				if (newTarget == null)
				{
					isMoving = false;
					Destroy(gameObject);
					Debug.Log("Movement Complete!");
				}
				else target = newTarget;
			}
		}
	}


}
