using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

/// <summary>A glove; its kinds are its children. Its root needs a Collider2D: a mouse press on it raises
/// OnGloveClick while canClick.</summary>
public class Glove : ObjectSequence
{
	public bool hasPair;
	public bool canClick = true;
	public float fadeDuration = 0.5f;

	/// <summary>Where the last Move started: the spawn point.</summary>
	public Vector3 StartPosition;

	public event UnityAction<Glove> OnGloveClick;

	void Awake()
	{
		gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += Glove_MouseEvent;
	}

	void Glove_MouseEvent(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && canClick)
			OnGloveClick?.Invoke(this);
	}

	public void Move(Vector3 to, float time)
	{
		StartPosition = transform.position;
		transform.DOMove(to, time);
	}

	public void MoveBack(float time)
	{
		transform.DOKill();
		transform.DOMove(StartPosition, time);
	}

	/// <summary>Fades out and is gone within fadeDuration.</summary>
	public void DoGloveFade()
	{
		canClick = false;
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
		{
			Color c = sr.color;
			c.a = 0;
			sr.DOColor(c, fadeDuration);
		}
		Destroy(gameObject, fadeDuration);
	}
}
